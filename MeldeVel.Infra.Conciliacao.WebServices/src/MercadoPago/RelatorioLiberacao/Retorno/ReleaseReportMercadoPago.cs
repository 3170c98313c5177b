/*
 * One entry of the JSON list of release reports. Entries are kept only if their status is ready,
 * finished or enabled and their begin_date falls on the operation date. For each kept entry, the
 * CSV named in file_name is downloaded.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    public class ReleaseReportMercadoPago
    {
        public string id { get; set; }
        public string begin_date { get; set; }
        public string created_from { get; set; }
        public string date_created { get; set; }
        public string download_date { get; set; }
        public string end_date { get; set; }
        public string file_name { get; set; }
        public string origin { get; set; }
        public string status { get; set; }
        public string subtype { get; set; }
        public string user_id { get; set; }
        public string internal_management { get; set; }
        public string metadata { get; set; }
        public string account_id { get; set; }
        public string currency_id { get; set; }
        public string format { get; set; }
        public bool is_visible { get; set; }
    }
}
