/*
 * Models the JSON body of an automatic Pix webhook event. It holds an identifier, the event name
 * and a list of entries with account, date, credit or debit indicator, amount, currency and
 * transaction id, all kept as text.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10.Retornos
{
    public class RetornoWebHookBtgPixAutomaticoV10
    {
        public RetornoWebHookBtgPixAutomaticoV10()
        {
            // Starts data as an empty list, so an instance built without data has a list instead
            // of null.
            data = new List<Data>();
        }

        public string webhookId { get; set; }
        /// <summary>
        /// The @ prefix allows the reserved word event to be used as the property name.
        /// </summary>
        public string @event { get; set; }
        public List<Data> data { get; set; }
    }

    public class Data
    {
        public string accountId { get; set; }
        public string date { get; set; }
        public string creditDebitIndicator { get; set; }
        public string amount { get; set; }
        public string currency { get; set; }
        public string transactionId { get; set; }
    }

}
