/*
 * Filter choice for an installment's balance, either greater than zero or different from zero,
 * with NaoDefinido at zero as the default.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public enum ComSaldoDaParcelaEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Maior que zero")]
        MaiorQueZero = 1,

        [Description("Diferente de zero")]
        DiferenteDeZero = 2
    }
}
