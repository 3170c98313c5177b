// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface ContactEmployees
    {
        int Count { get; }

        int InternalCode { get; }

        string Name { get; set; }

        string FirstName { get; set; }

        string MiddleName { get; set; }

        string LastName { get; set; }

        string E_Mail { get; set; }

        UserFields UserFields { get; }

        void Add();

        void SetCurrentLine(int lineNum);
    }
}
