/*
 * Bank-neutral DDA discount codes with explicit contiguous values 0 to 11, where 0, the default,
 * means no discount.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    public enum EnumDdaCodigoDescontoGenerico
    {
        SemDesconto = 0,
        ValorFixoAteData = 1,
        PercentualAteData = 2,
        ValorPorAntecipacaoDiaCorrido = 3,
        ValorPorAntecipacaoDiaUtil = 4,
        PercentualSobreValorNominalDiaCorrido = 5,
        PercentualSobreValorNominalDiaUtil = 6,
        /// <summary>
        /// Value 7 cancels a discount rather than describing one.
        /// </summary>
        CancelamentoDesconto = 7,
        PercentualComValorDataLimite = 8,
        ValorPercentualDataLimite = 9,
        PercentualSemValorLimite = 10,
        ValorFixoDataLimite = 11
    }

}
