// Stand-in for FastReport's HTML export (the report renderer is not served here): one paragraph
// a prepared line, inside the first page's margins.
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace FastReport.Export.Html
{
    public class HTMLExport : ExportBase
    {
        public bool EmbedPictures { get; set; }
        public bool EnableMargins { get; set; }

        protected override byte[] Escreva(Report report)
        {
            var pagina = report.Pages.FirstOrDefault() ?? new ReportPage();
            var margem = EnableMargins
                ? string.Format(CultureInfo.InvariantCulture, " style=\"margin:{0}mm {1}mm {2}mm {3}mm\"",
                    pagina.TopMargin, pagina.RightMargin, pagina.BottomMargin, pagina.LeftMargin)
                : string.Empty;
            var html = new StringBuilder("<html><body" + margem + ">");
            foreach (var linha in report.LinhasPreparadas)
                html.Append("<p>").Append(WebUtility.HtmlEncode(linha)).Append("</p>");
            html.Append("</body></html>");
            return Encoding.UTF8.GetBytes(html.ToString());
        }
    }
}
