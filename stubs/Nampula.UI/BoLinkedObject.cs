// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// The SAP business objects a linked button opens, numbered by their object type.
    /// </summary>
    public enum BoLinkedObject
    {
        lf_GLAccounts = 1,
        lf_BusinessPartner = 2,
        lf_Items = 4,
        lf_Invoice = 13,
        lf_Receipt = 24,
        lf_JournalPosting = 30,
        lf_VendorPayment = 46,
        lf_ProjectCodes = 63,
        lf_BillOfExchange = 181,
        lf_HouseBankAccounts = 231,
    }
}
