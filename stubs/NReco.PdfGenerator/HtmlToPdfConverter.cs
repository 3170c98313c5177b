// Stand-in for NReco.PdfGenerator's HtmlToPdfConverter (an HTML renderer over wkhtmltopdf, not
// served here): takes the text of the HTML file, one line a paragraph or line break, and writes
// it as plain text on pages of the chosen size. No HTML layout stands behind it.
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace NReco.PdfGenerator
{
    public enum PageSize
    {
        Default,
        A4,
        Custom
    }

    public class PageMargins
    {
        public float? Top { get; set; }
        public float? Bottom { get; set; }
        public float? Left { get; set; }
        public float? Right { get; set; }
    }

    public class HtmlToPdfConverter
    {
        public PageSize Size { get; set; } = PageSize.Default;
        public float? PageWidth { get; set; }
        public float? PageHeight { get; set; }
        public PageMargins Margins { get; } = new PageMargins();
        public float Zoom { get; set; } = 1;

        public byte[] GeneratePdfFromFile(string htmlFilePath, string coverHtml)
        {
            var html = (coverHtml ?? string.Empty) + File.ReadAllText(htmlFilePath);
            var texto = Regex.Replace(html, @"<(br|/p|/div|/tr|/h\d)[^>]*>", "\n", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"<(script|style)[^>]*>.*?</\1>|<[^>]+>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var linhas = WebUtility.HtmlDecode(texto).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();

            // A custom size takes PageWidth and PageHeight in millimetres; every other size is A4.
            var personalizado = Size == PageSize.Custom && PageWidth > 0 && PageHeight > 0;
            return PdfSimples.Gere(linhas, personalizado ? PageWidth.Value : 210, personalizado ? PageHeight.Value : 297,
                Margins.Left ?? 10, Margins.Top ?? 10, 9 * Zoom);
        }

        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            File.WriteAllBytes(outputPdfFilePath, GeneratePdfFromFile(htmlFilePath, coverHtml));
        }

        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, Stream outputStream)
        {
            var pdf = GeneratePdfFromFile(htmlFilePath, coverHtml);
            outputStream.Write(pdf, 0, pdf.Length);
        }
    }
}
