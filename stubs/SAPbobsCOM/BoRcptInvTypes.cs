// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoRcptInvTypes
    {
        // The host's document type codes, so that a document code cast to this type meets them.
        it_DownPayment = 203,
        it_JournalEntry = 30,
    }
}
