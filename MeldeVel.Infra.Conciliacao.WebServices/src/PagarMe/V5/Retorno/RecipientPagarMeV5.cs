/*
 * Models one page of recipients from the payment API's answer: each item pairs an id with its
 * default bank account, and paging.total carries the total the answer reports.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// One page of recipients; names match the JSON fields.
    /// </summary>
    public class RecipientPagarMeV5
    {
        public List<Datum> data { get; set; }

        public Paging paging { get; set; }

        public class Datum
        {
            public string id { get; set; }

            public DefaultBankAccount default_bank_account { get; set; }
        }

        public class DefaultBankAccount
        {
            public string bank { get; set; }

            /// <summary>
            /// Bank, branch, account and check digits are strings, so leading zeros and non-numeric
            /// check digits are kept as they come.
            /// </summary>
            public string branch_number { get; set; }

            public string branch_check_digit { get; set; }

            public string account_number { get; set; }

            public string account_check_digit { get; set; }
        }

        public class Paging
        {
            public int total { get; set; }
        }
    }
}
