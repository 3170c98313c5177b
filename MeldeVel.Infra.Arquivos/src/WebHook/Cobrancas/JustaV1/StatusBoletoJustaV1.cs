/*
 * Two fixed uppercase status strings, one for approval and one for refusal.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
    public class StatusBoletoJustaV1
    {
        public const string Aprovado = "APPROVED";
        public const string Recusado = "REFUSED";
    }
}
