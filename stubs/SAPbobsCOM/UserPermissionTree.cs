// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface UserPermissionTree
    {
        string PermissionID { get; set; }

        string ParentID { get; set; }

        string Name { get; set; }

        BoYesNoEnum IsItem { get; set; }

        BoUPTOptions Options { get; set; }

        int Add();

        int Update();

        int Remove();

        bool GetByKey(string permissionID);
    }
}
