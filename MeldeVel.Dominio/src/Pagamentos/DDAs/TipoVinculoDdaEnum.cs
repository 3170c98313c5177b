/*
 * Kinds of DDA link, as taken by MontarListaDeDdaEmAberto; the members carry implicit values
 * starting at 0.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public enum TipoVinculoDdaEnum
    {
        VinculoAutomaticoPorIdentificacaoFiscal,
        VinculoAutomaticoPorDocumento,
        VinculoManual,
        VinculoAutomaticoPorNumeroFatura,
        ValorVencimentoTotalPagoigual,
        CNPJCodigoBarrasContratoOperacaoISPBComValor
    }
}
