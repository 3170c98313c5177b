// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the client's menu tree.
namespace SAPbouiCOM
{
    public interface IMenus
    {
        bool Exists(string UniqueID);
        MenuItem Item(object Index);
        void RemoveEx(string UniqueID);
    }
}
