/*
 * Groups constants for Fiserv files: two movement descriptions, sales (V suffix) and payment (P
 * suffix) layout codes for versions 7.0.4 and 7.6.0, and four adjustment payment-type numbers.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv
{
    public class TipoArquivoFiserv
    {
        public const string TIPO_MOVIMENTACAO_VENDA = "Movimento de Vendas";
        public const string TIPO_MOVIMENTACAO_PAGAMENTOS = "Movimento Financeiro";
        public const string CODIGO_LAYOUT_Fiserv_PAGAMENTO = "V7.0.4P";
        public const string CODIGO_LAYOUT_Fiserv_VENDAS = "V7.0.4V";
        public const string CODIGO_LAYOUT_Fiserv_PAGAMENTO_V760 = "V7.6.0P";
        public const string CODIGO_LAYOUT_Fiserv_VENDAS_V760 = "V7.6.0V";

    }
    
    public class TipoPagamentoAjustesFiserv
    {
        /// <summary>
        /// 5 and 6 are credit and debit without antecipação; 7 and 8 repeat them with it.
        /// </summary>
        public const int AjusteContratoAdicionalCredito = 5;
        public const int AjusteContratoAdicionalDebito = 6;
        public const int AjusteContratoAdicionalCreditoComAntecipacao = 7;
        public const int AjusteContratoAdicionalDebitoComAntecipacao = 8;
    }
}
