// Stand-in for DevExpress.Pdf (not served here).
namespace DevExpress.Pdf
{
    public enum PdfDocumentDataExtractionPermissions
    {
        NotAllowed, Allowed
    }
}
