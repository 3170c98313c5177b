// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface UserTablesMD
    {
        string TableName { get; set; }

        string TableDescription { get; set; }

        int Add();

        /// <summary>
        /// Loads the user table (its name without the @); false when there is none.
        /// </summary>
        bool GetByKey(string TableName);

        int Remove();
    }
}
