using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FastReport;
using FastReport.Data;
using FastReport.Export.Html;
using FastReport.Export.Pdf;
using MeldeVel.Infra.Arquivos.Comum;
using NReco.PdfGenerator;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// Produces the score report PDF from the "RelatorioScore.frx" template next to the
    /// executable, the same way the payment report is produced. The scores go to the template as
    /// the "RelatoriosScore" data source, with their blocks and lists reachable from each score.
    /// </summary>
    public class TodosOsRelatoriosScore : ITodosOsRelatoriosScore
    {
        private const string NomeDoRelatorio = "RelatorioScore";

        /// <summary>
        /// Returns an empty stream when the report cannot be prepared.
        /// </summary>
        public MemoryStream ObterRelatorioPdf(List<RelatorioScore> relatoriosScores, bool ajustarDpiNoPdf)
        {
            var memory = new MemoryStream();

            using (var stream = ObterStreamDoFormato())
            using (var relatorio = new Report())
            {
                relatorio.Load(stream);
                // The depth lets the template reach each score's blocks and lists.
                relatorio.RegisterData(relatoriosScores, "RelatoriosScore", BOConverterFlags.None, 3);
                relatorio.GetDataSource("RelatoriosScore").Enabled = true;

                if (!relatorio.Prepare())
                    return memory;

                if (ajustarDpiNoPdf)
                    ExportarPorHtml(relatorio, memory);
                else
                    using (FastReportDpi.EnterScope())
                        new PDFExport { Compressed = true, EmbeddingFonts = false, Background = false }.Export(relatorio, memory);
            }

            memory.Position = 0;
            return memory;
        }

        /// <summary>
        /// With DPI adjustment the report goes to HTML in the temp folder and is converted at the
        /// first page's paper size; the HTML file is removed afterwards.
        /// </summary>
        private static void ExportarPorHtml(Report relatorio, MemoryStream pdf)
        {
            var caminhoDoHtml = Path.Combine(Path.GetTempPath(), $"RelatorioScoreHtmlTemp{new Random().Next(1000)}{DateTime.Now:ddMMyyyyhhmmssfff}.html");
            try
            {
                using (var html = new MemoryStream())
                {
                    new HTMLExport { EmbedPictures = true, EnableMargins = true }.Export(relatorio, html);
                    File.WriteAllBytes(caminhoDoHtml, html.ToArray());
                }

                var pagina = (ReportPage)relatorio.Pages[0];
                new HtmlToPdfConverter
                {
                    Size = PageSize.Custom,
                    PageWidth = pagina.PaperWidth,
                    PageHeight = pagina.PaperHeight,
                    Zoom = 1.99f,
                }.GeneratePdfFromFile(caminhoDoHtml, null, pdf);
            }
            finally
            {
                if (File.Exists(caminhoDoHtml))
                    File.Delete(caminhoDoHtml);
            }
        }

        /// <summary>
        /// The template is looked up in Formatos\AdministracaoDeCredito next to the executable.
        /// </summary>
        private static Stream ObterStreamDoFormato()
        {
            var caminhoDoExe = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var caminho = Path.Combine(Path.GetDirectoryName(caminhoDoExe) ?? "", "Formatos", "AdministracaoDeCredito", NomeDoRelatorio + ".frx");

            if (!File.Exists(caminho))
                throw new Exception("Arquivo de Nome [" + caminho + "] não encontrado!]");

            return new FileStream(caminho, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
