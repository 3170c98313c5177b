/*
 * Account record keyed by accountId with tax id, bank code, branch, number, type, currency and
 * status, matching JSON keys for direct deserialization.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14
{
    public class ContaBtgId
    {
        public string accountId { get; set; }
        public string taxId { get; set; }
        public string bankCode { get; set; }
        public string type { get; set; }
        public string currency { get; set; }
        public string branchCode { get; set; }
        public string number { get; set; }
        public string status { get; set; }
    }
}
