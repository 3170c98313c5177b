// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// the creatable class behind Company.
namespace SAPbobsCOM
{
    public class CompanyClass : Company
    {
    }
}
