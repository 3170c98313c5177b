/*
 * Where a contract licence comes from: none (0, the default), a file (1) or the bank (2).
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum OrigemDaLicencaDoContratoEnum
    {
        [Description("Sem Licença")]
        SemLicenca = 0,
        [Description("Origem Arquivo")]
        OrigemArquivo = 1,
        [Description("Origem Banco")]
        OrigemBanco = 2,
    }
}
