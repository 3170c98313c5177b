// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// one item of a client form.
namespace SAPbouiCOM
{
    public class Item
    {
        internal Item(Form form, string uniqueId, object specific)
        {
            Form = form;
            UniqueID = uniqueId;
            Specific = specific;
        }

        internal Form Form { get; }
        public string UniqueID { get; }
        public object Specific { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public void Update() { }

        /// <summary>
        /// Raises the click as item events, before and after, as the client does.
        /// </summary>
        public void Click(BoCellClickType clickType = BoCellClickType.ct_Regular)
        {
            var type = clickType == BoCellClickType.ct_Double ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            if (Form.Application.RaiseItemEvent(Form, UniqueID, type, true))
                Form.Application.RaiseItemEvent(Form, UniqueID, type, false);
        }
    }
}
