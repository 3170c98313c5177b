// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface Attachments2
    {
        Attachments2_Lines Lines { get; }

        int Add();

        int Update();

        bool GetByKey(int absEntry);
    }
}
