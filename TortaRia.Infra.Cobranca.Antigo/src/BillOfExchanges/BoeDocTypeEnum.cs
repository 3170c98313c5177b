/*
 * Source document types for a bill of exchange; the numeric value feeds query filters.
 */
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    public enum BoeDocTypeEnum
    {
        None = 0,

        Invoice = 13,

        DownPayments = 203,

        Boe = 182,

        ManualAccountingRelease = 30,
    }
}
