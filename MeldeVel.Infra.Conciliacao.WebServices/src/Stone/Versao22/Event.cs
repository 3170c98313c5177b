using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// A financial event (adjustment, POS rental, ...): its type code, description, dates and signed amount.
    /// </summary>
    [Serializable]
    public class Event
    {
        public string EventId;
        public string Description;
        public int Type;
        public string PrevisionPaymentDate;
        public string PaymentDate;
        public string Amount;
    }
}
