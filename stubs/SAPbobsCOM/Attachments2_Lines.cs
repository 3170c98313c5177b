// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public interface Attachments2_Lines
    {
        int Count { get; }

        string FileName { get; set; }

        string SourcePath { get; set; }

        string FileExtension { get; set; }

        void Add();

        void SetCurrentLine(int lineNum);
    }
}
