/*
 * Selects which customer code identifies a debit: the code at the bank (0, the default) or the
 * company's own code (1).
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum TipoIdentificadorDebitoEnum
    {
        [Description("Código do Cliente no Banco")]
        CodigoDoClienteNoBanco = 0,
        [Description("Código do Cliente na Empresa")]
        CodigoDoClienteNaEmpresa = 1
    }
}
