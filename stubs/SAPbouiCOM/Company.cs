// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the company the client is logged on to.
namespace SAPbouiCOM
{
    public class Company
    {
        public string Name { get; set; } = "";
        public string DatabaseName { get; set; } = "";
        public string UserName { get; set; } = "";
        public string ServerName { get; set; } = "";
    }
}
