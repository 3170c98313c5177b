// Stand-in for DevExpress.Pdf (not served here): how a document is saved.
namespace DevExpress.Pdf
{
    public class PdfSaveOptions
    {
        public PdfEncryptionOptions EncryptionOptions { get; set; }
    }
}
