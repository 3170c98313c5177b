// ReSharper disable InconsistentNaming
// ReSharper disable MemberCanBePrivate.Global
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    /// <summary>
    /// Discount codes numbered 1 to 7 with no zero member, so an unset field holds 0, which matches
    /// none of them.
    /// </summary>
    public enum CodigoDescontoEnum
    {
        ValorFixoAteDataInformada = 1,

        PercentualAteDataInformada = 2,

        ValorPorAntecipacaoDiaCorrido = 3,

        ValorPorAntecipacaoDiaUtil = 4,

        PercentualSobreValorNominalDiaCorrido = 5,

        PercentualSobreValorNominalDiaUtil = 6,

        CancelamentoDeDesconto = 7,
    }
}
