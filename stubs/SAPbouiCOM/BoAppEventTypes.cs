// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the client's application events.
namespace SAPbouiCOM
{
    public enum BoAppEventTypes
    {
        aet_ShutDown = 1,
        aet_CompanyChanged = 2,
        aet_LanguageChanged = 3,
    }
}
