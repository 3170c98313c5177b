// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the kinds of item event the client raises.
namespace SAPbouiCOM
{
    public enum BoEventTypes
    {
        et_ITEM_PRESSED = 1,
        et_CLICK = 6,
        et_DOUBLE_CLICK = 7,
        et_FORM_LOAD = 16,
        et_FORM_CLOSE = 17,
    }
}
