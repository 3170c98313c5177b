/*
 * Classes that responses from the Cora V1.0 API are deserialized into: error responses, bank-slip
 * (boleto) results, transfer results and tax-payment results. Their members have no mapping
 * attributes, so their names are what a name-based JSON deserializer matches against keys, and
 * renaming one changes what gets filled. Boleto and transfer results reuse their own type for a
 * content list, together with counters for the total and for whether more items exist. The same
 * class therefore holds either one item or one page of items. A tax result nests its own type
 * under data.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoCora.CoraApiV10.Retorno
{
    /// <summary>
    /// One field-level error: the id of the field and its message.
    /// </summary>
    internal class RetornoErroCampoSisPagCoraV10
    {
        public string id { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// Error envelope with a code, a message and per-field errors. ErroToken is a settable flag
    /// with no counterpart among the other fields.
    /// </summary>
    internal class RetornoErroCoraApiV10
    {
        public string code { get; set; }
        public string message { get; set; }
        public List<RetornoErroCampoSisPagCoraV10> errors { get; set; }

        public bool ErroToken { get; set; }
    }

    public class RetornoSucessoBoletoCoraApiV10
    {
        public string id { get; set; }
        public string code { get; set; }
        public string idempotency_id { get; set; }
        public string status { get; set; }
        /// <summary>
        /// The amount is an int here but a decimal in the transfer and tax classes.
        /// </summary>
        public int amount { get; set; }
        public Creditor creditor { get; set; }
        public List<ServicoCoraApiV10> services { get; set; }
        public BankSlip bank_slip { get; set; }
        public TermoDePagamentoSisPagCoraV10 payment_terms { get; set; }
        public DateTime created_at { get; set; }
        public string created_by { get; set; }
        public string scheduled_at { get; set; }
        /// <summary>
        /// When the response is a listing, the items come in content, and total_items/has_more
        /// describe the page. When it is a single boleto, these are left at their defaults.
        /// </summary>
        public List<RetornoSucessoBoletoCoraApiV10> content { get; set; }
        public int total_items { get; set; }
        public bool has_more { get; set; }
        /// <summary>
        /// A settable string kept next to the deserialized fields. Nothing in these classes fills
        /// it.
        /// </summary>
        public string JsonRetornoApi { get; set; }
    }

    public class BankSlip
    {
        public string barcode { get; set; }
        public string digitable { get; set; }
        public bool registered { get; set; }
        /// <summary>
        /// url and tax_type are typed object, so any JSON shape deserializes into them without a
        /// type mismatch.
        /// </summary>
        public object url { get; set; }
        public int fine { get; set; }
        public int interest { get; set; }
        public int interest_monthly_percent { get; set; }
        public int fine_percent { get; set; }
        public int fine_value { get; set; }
        public int discount_percent { get; set; }
        public int discount_value { get; set; }
        public string bill_type { get; set; }
        public object tax_type { get; set; }
    }

    public class Creditor
    {
        public string name { get; set; }
        public string document { get; set; }
        public string type { get; set; }
    }

    public class RetornoSucessoTransferenciaCoraApiV10
    {
        public string id { get; set; }
        public string status { get; set; }
        public DateTime created_at { get; set; }
        public RecebedorCoraApiV10 destination { get; set; }
        public decimal amount { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string category { get; set; }
        public DateTime scheduled { get; set; }
        /// <summary>
        /// Unlike the boleto class, these paging fields use camelCase (totalItems, hasMore), so the
        /// two classes expect different key styles.
        /// </summary>
        public int totalItems { get; set; }
        public bool hasMore { get; set; }
        public List<RetornoSucessoTransferenciaCoraApiV10> content { get; set; }
        public string JsonRetornoApi { get; set; }
    }

    public class RetornoSucessoTributoCoraApiV10
    {
        public string code { get; set; }
        public string id { get; set; }
        public string status { get; set; }
        public decimal amount { get; set; }
        public List<ServicoCoraApiV10> services { get; set; }
        public TermoDePagamentoSisPagCoraV10 payment_terms { get; set; }
        public DateTime created_at { get; set; }
        public DateTime scheduled_at { get; set; }
        /// <summary>
        /// Self-nesting: the result may sit under data, or its fields may sit at the top level.
        /// </summary>
        public RetornoSucessoTributoCoraApiV10 data { get; set; }
    }

    public class ServicoCoraApiV10
    {
        public string name { get; set; }
        public string description { get; set; }
        public decimal amount { get; set; }
    }

    public class TermoDePagamentoSisPagCoraV10
    {
        /// <summary>
        /// due_date is a string, while available_date is an untyped object.
        /// </summary>
        public string due_date { get; set; }
        public object available_date { get; set; }
    }
}
