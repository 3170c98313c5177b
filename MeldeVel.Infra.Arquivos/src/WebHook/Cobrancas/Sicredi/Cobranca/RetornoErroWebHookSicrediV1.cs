/*
 * Error body from the relay; the Sicredi processor overwrites code with the HTTP status.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    public class RetornoErroWebHookSicrediV1
    {
        public string timestamp { get; set; }
        public string error { get; set; }
        public string code { get; set; }
        public string message { get; set; }
    }
}
