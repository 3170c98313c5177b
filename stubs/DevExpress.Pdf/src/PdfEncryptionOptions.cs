// Stand-in for DevExpress.Pdf (not served here): the passwords, permissions and algorithm of an
// encrypted document.
namespace DevExpress.Pdf
{
    public class PdfEncryptionOptions
    {
        public string OwnerPasswordString { get; set; }
        public string UserPasswordString { get; set; }
        public PdfDocumentPrintingPermissions PrintingPermissions { get; set; }
        public PdfDocumentDataExtractionPermissions DataExtractionPermissions { get; set; }
        public PdfDocumentModificationPermissions ModificationPermissions { get; set; }
        public PdfDocumentInteractivityPermissions InteractivityPermissions { get; set; }
        public PdfEncryptionAlgorithm Algorithm { get; set; }
    }
}
