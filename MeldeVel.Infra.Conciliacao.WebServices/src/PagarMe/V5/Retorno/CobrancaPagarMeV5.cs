using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// One page of charges; names match the JSON fields. Dates stay ISO text, parsed by the reader;
    /// amounts are in cents.
    /// </summary>
    public class CobrancaPagarMeV5
    {
        public List<Datum> data { get; set; }

        public Paging paging { get; set; }

        public class Datum
        {
            public string id { get; set; }

            public long amount { get; set; }

            public string created_at { get; set; }

            public LastTransaction last_transaction { get; set; }
        }

        public class LastTransaction
        {
            public string installments { get; set; }

            public string acquirer_nsu { get; set; }

            public string acquirer_tid { get; set; }

            public string acquirer_auth_code { get; set; }

            public Card card { get; set; }
        }

        public class Card
        {
            public string first_six_digits { get; set; }

            public string last_four_digits { get; set; }
        }

        public class Paging
        {
            public int total { get; set; }
        }
    }
}
