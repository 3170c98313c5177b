// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// an edit field of a client form.
namespace SAPbouiCOM
{
    public class EditText
    {
        public string Value { get; set; } = "";
        public string String { get => Value; set => Value = value; }
    }
}
