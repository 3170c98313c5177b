// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface ValidValuesMD
    {
        string Value { get; set; }

        string Description { get; set; }

        void Add();

        int Count { get; }

        void SetCurrentLine(int LineNum);
    }
}
