/*
 * Holds the status strings for a recurrence. The processor compares them exactly, so the case must
 * match.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10
{
    public class StatusRecorrenciaItauPixAutomatico
    {
        public const string Criada = "CRIADA";
        public const string Aprovada = "APROVADA";
        public const string Rejeitada = "REJEITADA";
        public const string Expirada = "EXPIRADA";
        public const string Cancelada = "CANCELADA";
    }
}
