/*
 * Renders the payment report to PDF with FastReport. ObterRelatorioPdf loads the
 * RelatorioPagamento.frx layout from beside the executable, registers the sorted rows and the
 * filter as data sources and prepares the report. ExportarHtmlOuPdfParaPdf then writes the PDF
 * either straight from FastReport or, when ajustarDpiNoPdf is set, through a temporary HTML file
 * converted by NReco.
 */
using FastReport;
using FastReport.Data;
using FastReport.Export.Html;
using FastReport.Export.Pdf;
using FastReport.Utils;
using MeldeVel.Infra.Arquivos.Comum;
using NReco.PdfGenerator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.Relatorios
{
    public class TodosOsRelatorioDePagamento : ITodosOsRelatorioDePagamento
    {
        public MemoryStream ObterRelatorioPdf(List<RelatorioPagamento> relatoriosPagamento, FiltroRelatorioPagamento filtroRelatorioPagamento, bool ajustarDpiNoPdf)
        {
            string nomeDoRelatorio = "RelatorioPagamento";

            using Stream stream = ObterStreamFormatoRelatorio(nomeDoRelatorio);
            var memory = new MemoryStream();

            // Ordenando o cliente por nome e codigo
            relatoriosPagamento = relatoriosPagamento.OrderBy(r => r.ParceiroNome).ThenBy(r => r.ParceiroCodigo).ToList();

            // Static, process-wide setting that stays on after this call returns.
            Config.WebMode = true; //Caso contrario a imagem não é carregada
            using (Report rel = new Report())
            {
                // Locale paths are relative, unlike the .frx path, which is built from the
                // executable's folder.
                Res.LocaleFolder = "Localization";
                Res.LoadLocale("Localization\\Portuguese (Brazil).frl");

                rel.Load(stream);
                // These names must match the data source names inside the .frx layout; the filter
                // is wrapped in a one-item list so it forms a single-row source.
                rel.RegisterData(relatoriosPagamento, "RelatoriosPagamento");
                rel.RegisterData(new List<FiltroRelatorioPagamento>() { filtroRelatorioPagamento }, "FiltroRelatorio");

                rel.GetDataSource("RelatoriosPagamento").Enabled = true;
                rel.GetDataSource("FiltroRelatorio").Enabled = true;

                bool relatorioFoiPreparado = rel.Report.Prepare();

                // When Prepare fails, or when export below yields no bytes, the caller gets the
                // empty stream created above, never null.
                if (!relatorioFoiPreparado)
                {
                    return memory;
                }

                var pdfMemory = new MemoryStream();
                ExportarHtmlOuPdfParaPdf(rel, pdfMemory, ajustarDpiNoPdf);

                if (pdfMemory.Length > 0)//Existia um erro em que o pdf viria vazio em alguns caso. Nesses casos o relatorio retorna vazio.
                {
                    memory = pdfMemory;
                }
            }
            GC.Collect();

            return memory;
        }

        private void ExportarHtmlOuPdfParaPdf(Report report, MemoryStream pdfMemory, bool ajustarDpiNoPdf)
        {
            if (ajustarDpiNoPdf)
            {
                // Name mixes a random number below 1000 with the current time down to
                // milliseconds, e.g. idTemp 42 gives "RelatoprioHtmlTemp42" followed by 17
                // timestamp digits and ".html".
                int idTemp = new Random().Next(1000);
                var nomeDoArquivoDoHtml = string.Format("RelatoprioHtmlTemp{0}{1}.html", idTemp, DateTime.Now.ToString("ddMMyyyyhhmmssfff"));
                var caminhoDoArquivoHtml = System.IO.Path.GetTempPath();

                //Criando Html
                HTMLExport htmlExportacao = new HTMLExport()
                {
                    EmbedPictures = true,
                    EnableMargins = true
                };

                //Salvando Html
                var streamDoHTML = new MemoryStream();
                // EmbedPictures keeps images inside the HTML, which matters because this single
                // file is all the converter receives.
                var PathCompletoArquivo = System.IO.Path.Combine(caminhoDoArquivoHtml, nomeDoArquivoDoHtml);
                htmlExportacao.Export(report, streamDoHTML);
                System.IO.File.WriteAllBytes(PathCompletoArquivo, streamDoHTML.ToArray());

                // The PDF page size copies the paper width and height of the first report page, so
                // every PDF page takes that size.
                var primeiraPagina = (ReportPage)report.Pages[0];

                //ExportandoPdf
                var htmlToPdf = new HtmlToPdfConverter()
                {
                    Size = NReco.PdfGenerator.PageSize.Custom,
                    PageWidth = primeiraPagina.PaperWidth,
                    PageHeight = primeiraPagina.PaperHeight,
                    Margins = { Top = 0, Bottom = 0, Left = 5, Right = 9 },
                    Zoom = 1.99f,
                };
                // Converts from the file on disk, which is deleted only after conversion.
                htmlToPdf.GeneratePdfFromFile(PathCompletoArquivo, null, pdfMemory);


                //Removendo HTML
                if (System.IO.File.Exists(PathCompletoArquivo))
                    System.IO.File.Delete(PathCompletoArquivo);
            }
            else
            {
                // The direct export runs inside the scope returned by FastReportDpi.EnterScope,
                // which the using disposes right after Export.
                using (FastReportDpi.EnterScope())
                {
                    PDFExport pdfExport = new PDFExport
                    {
                        PdfCompliance = PDFExport.PdfStandard.PdfA_2b,
                        Compressed = true,
                        EmbeddingFonts = false,
                        Background = false,
                        TextInCurves = false,
                        PrintOptimized = true,
                        JpegCompression = true,
                        ImagesOriginalResolution = true,
                    };
                    pdfExport.Export(report, pdfMemory);
                }
            }
        }

        private Stream ObterStreamFormatoRelatorio(string formatoRelatorio)
        {
            var currentProcess = Process.GetCurrentProcess();
            var caminhoDoExe = currentProcess.MainModule?.FileName ?? "";
            // E.g. an executable at C:\App\app.exe gives
            // C:\App\Formatos\Pagamento\RelatorioPagamento.frx; separators are hard-coded
            // backslashes.
            var caminhoDaRaizDoExe = Path.GetDirectoryName(caminhoDoExe);
            var caminhoDoArquivoDo_frx = caminhoDaRaizDoExe + "\\Formatos\\Pagamento\\" + formatoRelatorio + ".frx";

            // A missing layout throws a plain Exception naming the full path.
            if (!System.IO.File.Exists(caminhoDoArquivoDo_frx))
                throw new Exception("Arquivo de Nome [" + caminhoDoArquivoDo_frx + "] não encontrado!]");

            // FileShare.Read lets other readers open the same layout at once; the caller owns and
            // disposes the stream.
            return new FileStream(caminhoDoArquivoDo_frx, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
