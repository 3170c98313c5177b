// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the running client as the add-on sees it.
namespace SAPbouiCOM
{
    public interface IApplication
    {
        Menus Menus { get; }
        Forms Forms { get; }
        void ActivateMenuItem(string MenuUID);
        void LoadBatchActions(ref string XmlStr);
        int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "");
        void SetStatusBarMessage(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, bool IsError = true);
    }
}
