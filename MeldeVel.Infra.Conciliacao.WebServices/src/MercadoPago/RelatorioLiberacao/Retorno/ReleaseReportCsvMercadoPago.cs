/*
 * Describes one row of a semicolon-separated release report, which RetornoLiberacaoMercadoPago
 * downloads and parses with FileHelpers into string properties. ObterColunasDoArquivo sends this
 * same property list as the report's column configuration. The names and order declared here
 * therefore decide both which columns are requested and how each CSV field is mapped. Values stay
 * as raw text; numbers and dates are converted in CriarTransacao.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    /// <summary>
    /// The ';' delimiter matches the separator requested in the report configuration.
    /// </summary>
    [DelimitedRecordAttribute(";")]
    [IgnoreFirst(1)]
    public class ReleaseReportCsvMercadoPago
    {
        public string DATE { get; set; }
        public string SOURCE_ID { get; set; }
        public string EXTERNAL_REFERENCE { get; set; }
        /// <summary>
        /// Only rows whose value is exactly "release" become transactions; rows of any other record
        /// type are read but discarded.
        /// </summary>
        public string RECORD_TYPE { get; set; }
        public string DESCRIPTION { get; set; }
        public string NET_CREDIT_AMOUNT { get; set; }
        public string NET_DEBIT_AMOUNT { get; set; }
        public string GROSS_AMOUNT { get; set; }
        public string SELLER_AMOUNT { get; set; }
        public string MP_FEE_AMOUNT { get; set; }
        public string FINANCING_FEE_AMOUNT { get; set; }
        public string SHIPPING_FEE_AMOUNT { get; set; }
        public string TAXES_AMOUNT { get; set; }
        public string COUPON_AMOUNT { get; set; }
        /// <summary>
        /// Read as "installment/total", so "2/6" means installment 2 of 6; a value without a slash
        /// counts as a total of one.
        /// </summary>
        public string INSTALLMENTS { get; set; }
        public string PAYMENT_METHOD { get; set; }
        public string TAX_DETAIL { get; set; }
        public string TAX_AMOUNT_TELCO { get; set; }
        public string TRANSACTION_APPROVAL_DATE { get; set; }
        public string POS_ID { get; set; }
        public string POS_NAME { get; set; }
        public string EXTERNAL_POS_ID { get; set; }
        public string STORE_ID { get; set; }
        public string STORE_NAME { get; set; }
        public string EXTERNAL_STORE_ID { get; set; }
        public string CURRENCY { get; set; }
        public string TAXES_DISAGGREGATED { get; set; }
        public string SHIPPING_ID { get; set; }
        public string SHIPMENT_MODE { get; set; }
        public string ORDER_ID { get; set; }
        public string PACK_ID { get; set; }
        public string METADATA { get; set; }
        public string REFUND_ID { get; set; }
        public string EFFECTIVE_COUPON_AMOUNT { get; set; }
        public string POI_ID { get; set; }
        public string CARD_INITIAL_NUMBER { get; set; }
        public string OPERATION_TAGS { get; set; }
        public string ITEM_ID { get; set; }
        public string POI_BANK_NAME { get; set; }
        public string POI_WALLET_NAME { get; set; }
        public string BUSINESS_UNIT { get; set; }
        public string SUB_UNIT { get; set; }
        public string BALANCE_AMOUNT { get; set; }
        public string PAYOUT_BANK_ACCOUNT_NUMBER { get; set; }
        public string PRODUCT_SKU { get; set; }
        public string SALE_DETAIL { get; set; }
        public string PAYMENT_METHOD_TYPE { get; set; }
        public string TRANSACTION_INTENT_ID { get; set; }
        /// <summary>
        /// Looked up, without trimming, against the trimmed external codes of the layout's card
        /// brands.
        /// </summary>
        public string FRANCHISE { get; set; }
        public string ISSUER_NAME { get; set; }
        public string LAST_FOUR_DIGITS { get; set; }
        public string ORDER_MP { get; set; }
        public string PURCHASE_ID { get; set; }
        public string SHIPPING_ORDER_ID { get; set; }
    }
}
