/*
 * Holds the five recurrence status values as upper-case string constants, for exact,
 * case-sensitive comparison.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10
{
    public class StatusRecorrenciaBtgPixAutomatico
    {
        public const string Criada = "CRIADA";
        public const string Aprovada = "APROVADA";
        public const string Rejeitada = "REJEITADA";
        public const string Expirada = "EXPIRADA";
        public const string Cancelada = "CANCELADA";

    }
}
