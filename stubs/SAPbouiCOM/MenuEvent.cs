// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// what the client hands to a menu-event handler.
namespace SAPbouiCOM
{
    public class MenuEvent
    {
        public string MenuUID { get; set; }
        public bool BeforeAction { get; set; }
    }
}
