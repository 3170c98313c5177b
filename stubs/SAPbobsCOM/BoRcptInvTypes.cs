// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoRcptInvTypes
    {
        // The host's document type codes, so that a document code cast to this type meets them; the
        // others are the names that the add-on's payment XML gives (InvoiceType).
        it_DownPayment = 203,
        it_JournalEntry = 30,
        it_Invoice = 13,
        it_CredItnote = 14,
        it_PurchaseInvoice = 18,
        it_PurchaseCreditNote = 19,
        it_PurchaseDownPayment = 204,
    }
}
