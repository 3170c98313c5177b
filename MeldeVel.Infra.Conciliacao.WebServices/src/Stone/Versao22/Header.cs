using System;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    /// <summary>
    /// Header of the conciliation file: the merchant (StoneCode), the day it covers (ReferenceDate, yyyyMMdd) and when it was generated.
    /// </summary>
    [Serializable]
    public class Header
    {
        public string GenerationDateTime;
        public string StoneCode;
        public string LayoutVersion;
        public string FileId;
        public string ReferenceDate;
    }
}
