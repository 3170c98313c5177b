// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface UserQueries
    {
        int QueryCategory { get; set; }

        string QueryDescription { get; set; }

        string Query { get; set; }

        int Add();
    }
}
