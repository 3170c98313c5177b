/*
 * Codes that mark where a payment occurrence came from. Each code has a Description attribute that
 * holds its Portuguese display label, and System.ComponentModel can read that label through
 * reflection.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    /// <summary>
    /// Origin of a payment occurrence, stored as an int in OcorrenciasDoPagamento.Origem: the codes
    /// are those that OrigemDaOcorrenciaDoPagamento names for display.
    /// </summary>
    public enum EnumOrigemOcorrenciaDoPagamento
    {
        [Description("Geração do Pagamento")]
        GeracaoPagamento = 1,
        [Description("Geração de Remessa")]
        GeracaoRemessa = 2,
        [Description("Retorno de Remessa")]
        RetornoRemessa = 3,
        [Description("Vinculo de DDA")]
        VinculoDeDda = 4,
        [Description("Cancelamento de Pagamento")]
        CancelamentoPagamento = 5,
        /// <summary>
        /// The numbering skips 6 and 9 to 11. Because these values are stored as ints, existing
        /// members must keep their numbers, and any new member needs a number that has not been
        /// used.
        /// </summary>
        [Description("Desfazer Vínculo de DDA")]
        DesfazerVinculoDda = 7,
        [Description("Alteração de Situação do Pagamento")]
        AlteracaoDeSituacaoDePagamento = 8,
        [Description("Pagamento Online por API")]
        PagamentoOnline = 12,
        [Description("Comprovante de Pagamento")]
        Comprovante = 13,
        [Description("Aprovação de Ordem de Pagamento")]
        AprovacaoOrdemPagamento = 14,
        [Description("Previsão do Portal")]
        PrevisaoPortalDeApp = 15
    }
}
