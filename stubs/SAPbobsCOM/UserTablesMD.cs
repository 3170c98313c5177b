// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface UserTablesMD
    {
        string TableName { get; set; }

        string TableDescription { get; set; }

        int Add();
    }
}
