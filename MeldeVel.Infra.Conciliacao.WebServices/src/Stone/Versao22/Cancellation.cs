using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// A cancellation of a transaction: when it happened and the amount returned.
    /// </summary>
    [Serializable]
    public class Cancellation
    {
        public string OperationKey;
        public string CancellationDateTime;
        public string ReturnedAmount;
    }
}
