// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// what the client hands to an item-event handler.
namespace SAPbouiCOM
{
    public class ItemEvent
    {
        public string FormUID { get; set; }
        public string FormTypeEx { get; set; }
        public string ItemUID { get; set; }
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public int FormMode { get; set; }
    }
}
