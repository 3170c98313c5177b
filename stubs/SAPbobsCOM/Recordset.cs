// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface Recordset
    {
        bool EoF { get; }

        Fields Fields { get; }

        void DoQuery(string queryStr);

        void MoveNext();
    }
}
