using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// One installment of a transaction: amounts, forecast and payment dates, the payment (PaymentId) that settled it, and its chargeback or chargeback refund when there is one.
    /// </summary>
    [Serializable]
    public class Installment
    {
        public int InstallmentNumber;
        public string GrossAmount;
        public string NetAmount;
        public string PrevisionPaymentDate;
        public string PaymentDate;
        public string AdvanceRateAmount;
        public string AdvancedReceivableOriginalPaymentDate;
        public string PaymentId;
        public Chargeback Chargeback;
        public Chargeback ChargebackRefund;
    }
}
