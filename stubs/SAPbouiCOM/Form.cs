// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// a form open in the client.
namespace SAPbouiCOM
{
    public class Form
    {
        internal Form(Application application, string uniqueId, int type, int typeCount)
        {
            Application = application;
            UniqueID = uniqueId;
            Type = type;
            TypeCount = typeCount;
            Items = new Items(this);
        }

        internal Application Application { get; }
        public string UniqueID { get; }
        public int Type { get; }
        public string TypeEx => Type.ToString();
        public int TypeCount { get; }
        public int Mode { get; set; } = 1;
        public string ObjectKey { get; set; } = "";
        public Items Items { get; }
        public bool Visible { get; set; } = true;

        public void Close()
        {
            if (Application.RaiseItemEvent(this, "", BoEventTypes.et_FORM_CLOSE, true))
            {
                Application.Forms.Remove(this);
                Application.RaiseItemEvent(this, "", BoEventTypes.et_FORM_CLOSE, false);
            }
        }
    }
}
