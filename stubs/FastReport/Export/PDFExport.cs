// Stand-in for FastReport's PDF export (the report renderer is not served here): the prepared
// lines as plain text on pages of the first page's paper size. The options are kept, not applied.
using System.Linq;

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
        public enum PdfStandard
        {
            None,
            PdfA_2b
        }

        public PdfStandard PdfCompliance { get; set; }
        public bool Compressed { get; set; }
        public bool EmbeddingFonts { get; set; }
        public bool Background { get; set; }
        public bool TextInCurves { get; set; }
        public bool PrintOptimized { get; set; }
        public bool JpegCompression { get; set; }
        public bool ImagesOriginalResolution { get; set; }
        public string OwnerPassword { get; set; }
        public string UserPassword { get; set; }

        protected override byte[] Escreva(Report report)
        {
            var pagina = report.Pages.FirstOrDefault() ?? new ReportPage();
            return PdfSimples.Gere(report.LinhasPreparadas, pagina.PaperWidth, pagina.PaperHeight, pagina.LeftMargin, pagina.TopMargin, 9);
        }
    }
}
