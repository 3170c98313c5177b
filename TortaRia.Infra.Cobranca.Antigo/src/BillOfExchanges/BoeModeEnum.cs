/*
 * Modes of a bill of exchange, numbered 1 to 6, with None as zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    public enum BoeModeEnum
    {
        None = 0,

        Normal = 1,

        Discounting = 2,

        Linked = 3,

        Warranty = 4,

        NotChanged = 5,

        DebitAutomatic = 6,
    }
}
