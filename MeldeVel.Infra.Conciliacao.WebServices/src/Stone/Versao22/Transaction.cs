using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// A captured transaction with its installments and cancellations; amounts are text with a dot decimal separator and dates are yyyyMMddHHmmss.
    /// </summary>
    [Serializable]
    public class Transaction
    {
        public string AcquirerTransactionKey;
        public string InitiatorTransactionKey;
        public string AuthorizationDateTime;
        public string CaptureLocalDateTime;
        public string International;
        public string AccountType;
        public string InstallmentType;
        public string NumberOfInstallments;
        public string AuthorizedAmount;
        public string CapturedAmount;
        public string CanceledAmount;
        public string IssuerAuthorizationCode;
        public string BrandId;
        public string CardNumber;
        public Poi Poi;
        public int EntryMode;
        public Installment[] Installments;
        public Cancellation[] Cancellations;
    }
}
