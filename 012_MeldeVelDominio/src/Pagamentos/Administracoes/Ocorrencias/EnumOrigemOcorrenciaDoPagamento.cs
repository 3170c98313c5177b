using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    /// <summary>
    /// The step of the payment flow that wrote an occurrence of the payment.
    /// </summary>
    public enum EnumOrigemOcorrenciaDoPagamento
    {
        [Description("Geração do Pagamento")]
        GeracaoPagamento = 1,
        [Description("Geração da Remessa")]
        GeracaoRemessa = 2,
        [Description("Retorno da Remessa")]
        RetornoRemessa = 3,
        [Description("Cancelamento do Pagamento")]
        CancelamentoPagamento = 4,
        [Description("Aprovação da Ordem de Pagamento")]
        AprovacaoOrdemPagamento = 5,
        [Description("Comprovante")]
        Comprovante = 6,
        [Description("Pagamento Online")]
        PagamentoOnline = 7,
        [Description("Alteração de Situação do Pagamento")]
        AlteracaoDeSituacaoDePagamento = 8,
        [Description("Vínculo de DDA")]
        VinculoDeDda = 9,
        [Description("Desfazer Vínculo de DDA")]
        DesfazerVinculoDda = 10
    }
}
