using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// The point of interaction (terminal) that captured the transaction.
    /// </summary>
    [Serializable]
    public class Poi
    {
        public int PoiType;
        public string SerialNumber;
    }
}
