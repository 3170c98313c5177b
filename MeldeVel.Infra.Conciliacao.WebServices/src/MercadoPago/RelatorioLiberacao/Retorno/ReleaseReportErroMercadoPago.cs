/*
 * Error body the API returns on failure; ObterErros joins its code, message and status into
 * exception text.
 */
namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao.Retorno
{
    public class ReleaseReportErroMercadoPago
    {
        public string message { get; set; }
        public int status { get; set; }
        public string code { get; set; }
        public string blocked_by { get; set; }
    }
}
