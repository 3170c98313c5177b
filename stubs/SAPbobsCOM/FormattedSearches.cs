// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface FormattedSearches
    {
        int QueryID { get; set; }

        int Add();

        int Update();

        bool GetByKey(int index);
    }
}
