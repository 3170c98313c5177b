/*
 * Remittance lifecycle: open, processed or canceled; None is zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.Remittances
{
    public enum RemittanceStatusType
    {
        None = 0,

        Open = 1,

        Processed = 2,

        Cancel = 3,
    }
}
