/*
 * Two accounting choices for a cartório expense, each with a display Description naming the pair
 * of accounts involved. Values are fixed at 0 and 1.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum TipoContabilizacaoDespesaCartorioEnum
    {
        [Description("Lançar despesa com cartório com a conta cartório x PN")]
        LancarDespesaCartorioContaCartorioEParceiro = 0,
        [Description("Lançar despesa com cartório com a conta banco x conta cartório")]
        LancarDespesaCartorioContaCartorioEContaBanco = 1
    }
}
