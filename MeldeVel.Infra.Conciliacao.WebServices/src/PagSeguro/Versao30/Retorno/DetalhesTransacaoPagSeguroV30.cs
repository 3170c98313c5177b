/*
 * Holds one transaction row from the API's JSON detail list; the property names match the JSON
 * keys so the deserializer fills them by name. Amounts, dates and codes all stay as text, and
 * RetornoPagSeguroV30 converts them when it builds card transactions. Only tipoLancamento is
 * numeric: the reader sets it after deserialization to record which query the row came from.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao30.Retorno
{
    public class DetalhesTransacaoPagSeguroV30
    {
        /// <summary>
        /// Set after deserialization to 1 for the transactional query or 2 for the financial query;
        /// it drives the operation type, the conciliation type and DataRvRo.
        /// </summary>
        public int tipoLancamento { get; set; }

        public string movimento_api_codigo { get; set; }

        public string tipo_registro { get; set; }

        public string estabelecimento { get; set; }

        public string data_inicial_transacao { get; set; }

        public string hora_inicial_transacao { get; set; }

        public string data_venda_ajuste { get; set; }

        public string hora_venda_ajuste { get; set; }
        /// <summary>
        /// Event code; the reader keeps only "1", "2", "3", "5" and "6", and treats "2" and "3" as
        /// adjustments.
        /// </summary>
        public string tipo_evento { get; set; }

        public string tipo_transacao { get; set; }

        public string codigo_transacao { get; set; }

        public string codigo_venda { get; set; }

        /// <summary>
        /// Decimal text; the reader replaces points with commas before parsing it.
        /// </summary>
        public string valor_total_transacao { get; set; }

        public string valor_parcela { get; set; }

        public string pagamento_prazo { get; set; }

        public string plano { get; set; }

        public string parcela { get; set; }

        /// <summary>
        /// A value of "0" marks a debit sale; other values give the instalment count.
        /// </summary>
        public string quantidade_parcelas { get; set; }

        /// <summary>
        /// Dates are read by keeping only digits, left-padding to eight and parsing as yyyyMMdd.
        /// </summary>
        public string data_prevista_pagamento { get; set; }

        public string data_movimentacao { get; set; }

        public string taxa_parcela_comprador { get; set; }

        public string tarifa_boleto_compra { get; set; }

        public string valor_original_transacao { get; set; }

        public string taxa_parcela_vendedor { get; set; }

        public string taxa_intermediacao { get; set; }

        public string tarifa_intermediacao { get; set; }

        public string tarifa_boleto_vendedor { get; set; }

        public string taxa_rep_aplicacao { get; set; }

        public string valor_liquido_transacao { get; set; }

        public string status_pagamento { get; set; }

        /// <summary>
        /// A value of "11" makes the reader take the NSU from codigo_venda and the Tid from tx_id.
        /// </summary>
        public string meio_pagamento { get; set; }

        public string instituicao_financeira { get; set; }

        public string canal_entrada { get; set; }

        public string leitor { get; set; }

        public string meio_captura { get; set; }

        public string num_logico { get; set; }

        public string nsu { get; set; }

        public string cartao_bin { get; set; }

        public string cartao_holder { get; set; }

        public string codigo_autorizacao { get; set; }

        public string codigo_cv { get; set; }

        public string numero_serie_leitor { get; set; }

        public string taxa_antecipacao { get; set; }

        public string valor_liquido_antecipacao { get; set; }

        public string identificador_revenda { get; set; }

        public string cod_banco { get; set; }

        public string banco_agencia { get; set; }

        public string conta_banco { get; set; }

        public string tx_id { get; set; }

        public string tid { get; set; }

        public string codigo_ur { get; set; }

        public string arranjo_ur { get; set; }
    }
}
