// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoObjectTypes
    {
        oBusinessPartners = 2,
        oItems = 4,
        oInvoices = 13,
        oQueryCategories = 134,
        oUserQueries = 160,
        oFormattedSearches = 170,
        oIncomingPayments = 24,
        oJournalVouchers = 28,
        oJournalEntries = 30,
        oCreditCards = 36,
        oVendorPayments = 46,
        oDrafts = 112,
        oBillOfExchangeTransactions = 182,
        oDownPayments = 203,
        BoRecordset = 300,
        oUserFields = 301,
        oUserTables = 302,
        oAttachments2 = 303,
        oAlternateCatNum = 304,
        oBankPages = 305,
        oUserPermissionTree = 306,
    }
}
