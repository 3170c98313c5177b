using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// A chargeback of an installment, or the refund of one.
    /// </summary>
    [Serializable]
    public class Chargeback
    {
        public string Id;
        public string Amount;
        public string Date;
        public string ReasonCode;
    }
}
