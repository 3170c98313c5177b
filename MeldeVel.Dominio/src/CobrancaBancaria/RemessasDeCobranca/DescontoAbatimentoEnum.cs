using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// Whether a remittance's commissioned discount is given as a percentage or as an amount.
    /// </summary>
    public enum DescontoAbatimentoEnum
    {
        [Description("Em Percentual")]
        EmPercentual,
        [Description("Em Valor")]
        EmValor
    }
}
