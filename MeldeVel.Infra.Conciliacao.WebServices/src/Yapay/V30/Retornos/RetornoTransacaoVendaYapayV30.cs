/*
 * Shapes for a sales listing. RetornoTransacaoVendaYapayV30 wraps a page of TransacaoVendas
 * together with the shared paging and summary types. Each sale nests its Payment, Customer,
 * Seller, product list and Shipping, and Shipping in turn holds an Address. Timestamps such as
 * created, updated and status_changed_at are longs, amounts are decimal, and the status reuses the
 * same RetornoStatusYapayV30 as installments. Parcelas lets a sale hold installment listings in
 * the same shape the reader consumes.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    /// <summary>
    /// Delivery address reached through Shipping; postal_code and number are strings, so leading
    /// zeros and non-digit values are kept as sent.
    /// </summary>
    public class Address
    {
        public string resource { get; set; }
        public long id { get; set; }
        public bool active { get; set; }
        public bool primary { get; set; }
        public string postal_code { get; set; }
        public string street { get; set; }
        public string complement { get; set; }
        public string number { get; set; }
        public string neighborhood { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Column labels, all strings, held under the summary options.
    /// </summary>
    public class Columns
    {
        public string buyer_seller { get; set; }
        public string tracking { get; set; }
        public string payment_method { get; set; }
        public string tax { get; set; }
        public string price_seller { get; set; }
        public string price_payment { get; set; }
    }

    /// <summary>
    /// business_name and cnpj are typed object, while cpf is a string.
    /// </summary>
    public class Customer
    {
        public string resource { get; set; }
        public string name { get; set; }
        public object business_name { get; set; }
        public string email { get; set; }
        public string cpf { get; set; }
        public object cnpj { get; set; }
    }

    /// <summary>
    /// One sale. Its id is a string here, while the installment id is an int.
    /// </summary>
    public class TransacaoVendas
    {
        public string resource { get; set; }
        public string id { get; set; }
        public string order_number { get; set; }
        public decimal original_price { get; set; }
        public decimal tax { get; set; }
        public decimal seller_price { get; set; }
        public decimal payment_price { get; set; }
        public decimal discount_price { get; set; }
        public decimal additional_price { get; set; }
        public string sub_store { get; set; }
        public long created { get; set; }
        public long updated { get; set; }
        /// <summary>
        /// Nullable, so a null or missing value stays null instead of becoming 0.
        /// </summary>
        public long? remaining_time_to_open_dispute { get; set; }
        public bool waiting_charge_payment { get; set; }
        public bool toggle_baas_3_active { get; set; }
        public RetornoStatusYapayV30 status { get; set; }
        public long status_changed_at { get; set; }
        public string url_notification { get; set; }
        public string transaction_token { get; set; }
        public string contestation_id { get; set; }
        public string canceled_by { get; set; }
        public bool fraud_confirmated { get; set; }
        public bool allow_cancellation { get; set; }
        public bool allow_notification { get; set; }
        public bool allow_trace_creation { get; set; }
        public Payment payment { get; set; }
        public Customer customer { get; set; }
        public Seller seller { get; set; }
        public List<TransactionProduct> transaction_products { get; set; }
        public Shipping shipping { get; set; }
        /// <summary>
        /// Each item is a full installment response, with its own paging, rather than a single
        /// entry.
        /// </summary>
        public List<RetornoTransacaoParcelasYapayV30> Parcelas { get; set; }
    }

    /// <summary>
    /// Same envelope as the installment listing, with sales in data instead of installment entries.
    /// </summary>
    public class RetornoTransacaoVendaYapayV30
    {
        public string resource { get; set; }
        public RetornoPaginaYapayV30 pagination { get; set; }
        public List<TransacaoVendas> data { get; set; }
        public RetornoOpcaoYapayV30 options { get; set; }
    }

    /// <summary>
    /// installments is a whole-number count of installments chosen for the payment.
    /// </summary>
    public class Payment
    {
        public string resource { get; set; }
        public string tid { get; set; }
        public string brand_tid { get; set; }
        public string payment_method_id { get; set; }
        public string payment_method_name { get; set; }
        public int installments { get; set; }
    }

    /// <summary>
    /// Carries both cpf and cnpj as strings.
    /// </summary>
    public class Seller
    {
        public string resource { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string cpf { get; set; }
        public string cnpj { get; set; }
    }

    /// <summary>
    /// The shipping price is decimal, while the type, tracking and date fields are typed object.
    /// </summary>
    public class Shipping
    {
        public string resource { get; set; }
        public decimal shipping_price { get; set; }
        public object shipping_type { get; set; }
        public object tracking_code { get; set; }
        public object tracking_url { get; set; }
        public object posted_date { get; set; }
        public object estimated_date { get; set; }
        public Address address { get; set; }
    }
}
