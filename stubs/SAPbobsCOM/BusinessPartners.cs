// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface BusinessPartners
    {
        string ContactPerson { get; set; }

        ContactEmployees ContactEmployees { get; }

        DataBrowser Browser { get; }

        bool GetByKey(string cardCode);

        int Add();

        int Remove();

        int Update();

        UserFields UserFields { get; }
    }
}
