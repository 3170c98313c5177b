/*
 * Holds the counters of a conciliation file's trailer as public fields, since [Serializable]
 * serialization works on fields.
 */
using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// Totals and counters of the file.
    /// </summary>
    [Serializable]
    public class Trailer
    {
        /// <summary>
        /// Each field is a count of items, kept as int.
        /// </summary>
        public int CapturedTransactionsQuantity;
        public int CanceledTransactionsQuantity;
        public int PaidInstallmentsQuantity;
        public int ChargedCancellationsQuantity;
        public int ChargebacksQuantity;
        public int ChargebacksRefundQuantity;
        public int ChargedChargebacksQuantity;
        public int PaidChargebacksRefundQuantity;
        public int PaidEventsQuantity;
        public int ChargedEventsQuantity;
    }
}
