/*
 * Holds the status strings the bank's V1.4 payment API returns, as public constants that other
 * code can compare against.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg
{
    /// <summary>
    /// These are const, so their values are compiled into every assembly that uses them, and
    /// changing one means rebuilding those assemblies.
    /// </summary>
    public class StatusRetornoBtgV14
    {
        public const string statusConfirmed = "CONFIRMED";
        public const string statusCreated = "CREATED";
        public const string statusCanceled = "CANCELED";
        public const string statusFailed = "FAILED";
        public const string statusProcessed = "PROCESSED";
        public const string statusAdjourned = "ADJOURNED";
        public const string statusReverted = "REVERTED";
        public const string statusScheduled = "SCHEDULED";
        public const string statusStarted = "STARTED";
    }
}
