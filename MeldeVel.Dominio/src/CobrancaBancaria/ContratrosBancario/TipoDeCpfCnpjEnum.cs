/*
 * Marks an identifier as CPF or CNPJ. NaoDefinido is 0, the default of an unset field.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum TipoDeCpfCnpjEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("CPF")]
        Cpf = 1,
        [Description("CNPJ")]
        Cnpj = 2
    }
}
