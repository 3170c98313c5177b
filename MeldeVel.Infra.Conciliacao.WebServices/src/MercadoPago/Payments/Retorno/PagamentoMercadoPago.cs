using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments.Retorno
{
    /// <summary>
    /// One page of the payments search answer; names match the JSON fields. Dates and the sale
    /// amount stay as text and are parsed by the reader; the net amount and the fees are numbers.
    /// </summary>
    public class PagamentoMercadoPago
    {
        public List<Result> results { get; set; }

        public Paging paging { get; set; }

        public class Paging
        {
            public int total { get; set; }
        }

        public class Result
        {
            public string id { get; set; }

            public string collector_id { get; set; }

            public string date_created { get; set; }

            public string date_approved { get; set; }

            public string money_release_date { get; set; }

            public string operation_type { get; set; }

            public string payment_type_id { get; set; }

            public string status { get; set; }

            public string transaction_amount { get; set; }

            public string installments { get; set; }

            public object accounts_info { get; set; }

            public TransactionDetails transaction_details { get; set; }

            public List<FeeDetail> fee_details { get; set; }

            public PaymentMethod payment_method { get; set; }
        }

        public class TransactionDetails
        {
            public decimal net_received_amount { get; set; }
        }

        public class FeeDetail
        {
            public decimal amount { get; set; }
        }

        public class PaymentMethod
        {
            public string type { get; set; }
        }
    }
}
