// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface BusinessPartners
    {
        string ContactPerson { get; set; }

        ContactEmployees ContactEmployees { get; }

        bool GetByKey(string cardCode);

        int Update();

        UserFields UserFields { get; }
    }
}
