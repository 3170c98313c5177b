/*
 * Deserialization target for one page: data holds the page's items and paging the total count, and
 * each Datum keeps every value as the text the JSON gave.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// One page of payables; names match the JSON fields. Dates and amounts stay text, parsed by the
    /// reader.
    /// </summary>
    public class PagamentoPagarMeV5
    {
        /// <summary>
        /// Null, not empty, when the JSON has no data key, so check it before iterating.
        /// </summary>
        public List<Datum> data { get; set; }

        public Paging paging { get; set; }

        public class Datum
        {
            public string id { get; set; }

            public string charge_id { get; set; }

            public string recipient_id { get; set; }

            public string gateway_id { get; set; }

            public string status { get; set; }

            public string type { get; set; }

            public string payment_method { get; set; }

            public string installment { get; set; }

            public string amount { get; set; }

            public string fee { get; set; }

            public string anticipation_fee { get; set; }

            public string created_at { get; set; }

            public string payment_date { get; set; }
        }

        public class Paging
        {
            /// <summary>
            /// An int, unlike the Datum fields, so a missing total becomes 0.
            /// </summary>
            public int total { get; set; }
        }
    }
}
