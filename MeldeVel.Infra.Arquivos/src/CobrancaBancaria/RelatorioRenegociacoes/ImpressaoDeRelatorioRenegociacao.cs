/*
 * Renders renegotiation reports with FastReport from an .frx layout. The layout comes from a
 * caller's MemoryStream or from a file under Formatos\Cobranca beside the executable. The list of
 * RelatorioRenegociacao is registered as the data source and Picture1 is resized to the first
 * item's logo. The prepared report is then either written as a PDF to a path built from the
 * caller's directory or name, or saved back as a filled .frx returned in memory. The first item's
 * AjustarDpiNoPdf chooses between FastReport's own PDF export and an HTML export converted to PDF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using FastReport;
using FastReport.Data;
using FastReport.Export.Html;
using FastReport.Export.Pdf;
using FastReport.Utils;
using NReco.PdfGenerator;
using System.Diagnostics;

using MeldeVel.Infra.Arquivos.Comum;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes
{
    public class ImpressaoDeRelatorioRenegociacao : IImpressaoDeRelatorioRenegociacao, IDisposable
    {
        /// <summary>
        /// Base file name of the default layout, resolved by ObterStreamFormatoRelatorio with the
        /// .frx extension added.
        /// </summary>
        const string RenegociacaoLayout = "RenegociacaoRelatorioLayout";
        Stream ObterStreamFormatoRelatorio(string formatoRelatorio)
        {
            // The folder comes from the running executable, not the current directory. For
            // example, C:\App\app.exe with format X resolves to C:\App\Formatos\Cobranca\X.frx.
            string paginaAtual = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            string pastaAtual = Path.GetDirectoryName(paginaAtual);
            String nomeDoArquivo = $"{pastaAtual}\\Formatos\\Cobranca\\{formatoRelatorio}.frx";
            if (!File.Exists(nomeDoArquivo))
                throw new Exception($"Arquivo de Nome [{nomeDoArquivo}] não encontrado!]");

            // The stream is returned open and the caller owns it. Read sharing lets other readers
            // open the same layout at the same time.
            FileStream file = new FileStream(nomeDoArquivo, FileMode.Open, FileAccess.Read, FileShare.Read);
            return file;
        }
        /// <summary>
        /// Copies the whole layout file into memory. The returned stream's position is left at its
        /// end, after the copy.
        /// </summary>
        public MemoryStream ObterLayoutDoRelatorio(string nomeDoFormato)
        {
            var formato = ObterStreamFormatoRelatorio(nomeDoFormato);
            var memory = new MemoryStream();
            formato.CopyTo(memory);
            return memory;
        }
        /// <summary>
        /// Holds no resources of its own, so Dispose only requests a generation-0 collection.
        /// </summary>
        public void Dispose()
        {
            GC.Collect(0);
        }
        /// <summary>
        /// Splits the argument into folder and file name, using the presence of an extension to
        /// tell them apart. C:\out\r.pdf gives C:\out plus r.pdf, while C:\out gives C:\out plus a
        /// generated name. A bare r.pdf has an empty folder and falls back to the temp path. An
        /// empty argument gives the temp path plus a generated name.
        /// </summary>
        private string FormatarONomeDoArquivoDePdf(RelatorioRenegociacao relatorioRenegociacao, string diretorioOuNomeDoArquivo)
        {

            var diretorioArquivo = string.Empty;
            var nomeArquivo = string.Empty;
            if (!string.IsNullOrEmpty(diretorioOuNomeDoArquivo))
            {
                diretorioArquivo = Path.GetDirectoryName(diretorioOuNomeDoArquivo);
                nomeArquivo = Path.GetFileName(diretorioOuNomeDoArquivo);
                var extensao = Path.GetExtension(diretorioOuNomeDoArquivo);
                if (string.IsNullOrEmpty(extensao))
                {
                    diretorioArquivo = diretorioOuNomeDoArquivo;
                    nomeArquivo = string.Empty;
                }
            }

            var arquivo = nomeArquivo;
            var diretorio = !string.IsNullOrEmpty(diretorioArquivo) ? diretorioArquivo : Path.GetTempPath();

            // Only a caller-given folder is created, and the temp path is used as it is.
            CriarDiretorioSeNaoExiste(diretorioArquivo);

            // A generated name uses hh, a 12-hour clock, and appends CodigoParceiro, which throws
            // when the list was empty. A caller-given name has every '/' and '&' removed.
            arquivo = string.IsNullOrEmpty(arquivo) ? $"Relatorio_{DateTime.Now.ToString("dd_MM_yyyy_hh_mm")}_{relatorioRenegociacao.CodigoParceiro}.pdf" : arquivo.Replace("/","").Replace("&","");

            var diretorioFinalDoArquivo = Path.Combine(diretorio, arquivo);
            return diretorioFinalDoArquivo;
        }
        void CriarDiretorioSeNaoExiste(string diretorioDestino)
        {
            if (string.IsNullOrEmpty(diretorioDestino)) return;

            if (!Directory.Exists(diretorioDestino))
                Directory.CreateDirectory(diretorioDestino);
        }
        /// <summary>
        /// Resolves the target path first, then loads the layout, binds the whole list, sizes the
        /// logo, prepares the report and exports it. Returns the path that was written.
        /// </summary>
        public string SalvaPdfRelatorioEObterDiretorio(List<RelatorioRenegociacao> relatorioRenegociacoes, string diretorioOuNomeDoArquivo, MemoryStream formato = null, string senhaDoPdf = null)
        {
            var diretorioFinalDoArquivo = FormatarONomeDoArquivoDePdf(
                                                                relatorioRenegociacao: relatorioRenegociacoes.FirstOrDefault(),
                                                                diretorioOuNomeDoArquivo: diretorioOuNomeDoArquivo
                                                            );

            var stream = formato ?? ObterStreamFormatoRelatorio(RenegociacaoLayout);
            Config.WebMode = true;
            using (Report report = new Report())
            {
                // The locale is loaded from a relative path, unlike the layout, which is resolved
                // from the executable's folder.
                Res.LocaleFolder = "Localization";
                Res.LoadLocale("Localization\\Portuguese (Brazil).frl");

                report.Load(stream);

                // The final argument is the maximum nesting depth FastReport explores, which lets
                // the layout reach the nested lists and the logo of each item.
                report.RegisterData(relatorioRenegociacoes, "RelatorioRenegociacao", BOConverterFlags.None, 4);
                report.GetDataSource("RelatorioRenegociacao").Enabled = true;

                // An empty list makes this throw NullReferenceException, so this method needs at
                // least one report.
                var logoEmpresa = relatorioRenegociacoes.FirstOrDefault()
                    .LogoEmpresa;

                // Without a Picture1 in the layout, a detached PictureObject takes the resize,
                // which then has no effect on the output.
                PictureObject picture1 = report.FindObject("Picture1") as PictureObject ?? new PictureObject();

                // A missing logo, or a size of 0 or less, keeps the layout's size. For example,
                // Altura 40 with Largura 0 gives a picture 40 high at its original width.
                var height = logoEmpresa?.Altura > 0 ? (float)logoEmpresa.Altura :  picture1.AbsBounds.Height;
                var width = logoEmpresa?.Largura > 0 ? (float)logoEmpresa.Largura :  picture1.AbsBounds.Width;

                picture1.Bounds = new RectangleF(picture1.AbsBounds.X, picture1.AbsBounds.Y, width, height);

                report.Report.Prepare();
                ExportarHtmlOuPdfParaPdf(report, relatorioRenegociacoes.FirstOrDefault() ?? new RelatorioRenegociacao(), diretorioFinalDoArquivo, senhaDoPdf);
            }
            GC.Collect();
            return diretorioFinalDoArquivo;
        }
        /// <summary>
        /// Decides the path from the given item's AjustarDpiNoPdf. When true, the report goes to a
        /// temporary HTML file with embedded pictures, which is then converted to PDF at zoom 1.8.
        /// Otherwise FastReport writes a PDF/A-2b file directly.
        /// </summary>
        private void ExportarHtmlOuPdfParaPdf(Report report, RelatorioRenegociacao relatorioRenegociacao, string nomeDoArquivoPdf, string senhaDoPdf = null)
        {
            if (relatorioRenegociacao?.AjustarDpiNoPdf ?? false)
            {
                // A random number plus a millisecond timestamp makes clashes between temporary
                // HTML names unlikely.
                int number = new Random().Next(10000);
                var nomeDoArquivoHtml = $"RenegRelatorioHtmlTemp{number}{(DateTime.Now.ToString("ddMMyyyyhhmmssfff"))}.html";
                string diretorioTemporario = Path.GetTempPath();
                HTMLExport export = new HTMLExport
                {
                    EmbedPictures = true
                };

                var memoryStream = new MemoryStream();
                var diretorioFinalDoArquivo = Path.Combine(diretorioTemporario, nomeDoArquivoHtml);
                export.Export(report, memoryStream);
                File.WriteAllBytes(diretorioFinalDoArquivo, memoryStream.ToArray());

                // Paper size and margins come from the first page only, so every page is converted
                // at that page's size.
                var page = (ReportPage)report.Pages[0];
                var converter = new HtmlToPdfConverter
                {
                    Size = NReco.PdfGenerator.PageSize.Custom,
                    PageWidth = page.PaperWidth,
                    PageHeight = page.PaperHeight,
                    Margins =
                    {
                        Top = page.TopMargin,
                        Bottom = page.BottomMargin,
                        Left = page.LeftMargin,
                        Right = page.RightMargin
                    },

                    Zoom = 1.8f
                };
                converter.GeneratePdfFromFile(diretorioFinalDoArquivo, null, nomeDoArquivoPdf);
                // The temporary HTML is deleted only after the conversion returns, so an exception
                // from the converter leaves the file behind.
                if (File.Exists(diretorioFinalDoArquivo))
                {
                    File.Delete(diretorioFinalDoArquivo);
                }
            }
            else
            {
                using (FastReportDpi.EnterScope())
                {


                    PDFExport pdfexport = new PDFExport
                    {
                        PdfCompliance = PDFExport.PdfStandard.PdfA_2b,
                        Compressed = true,
                        EmbeddingFonts = false,
                        Background = false,
                        TextInCurves = false,
                        PrintOptimized = true,
                        JpegCompression = true,
                        ImagesOriginalResolution = true
                    };

                    // Passwords are set only for a non-empty senhaDoPdf, which becomes the owner
                    // password beside a fixed user password. The HTML path ignores senhaDoPdf.
                    if (!string.IsNullOrEmpty(senhaDoPdf))
                    {
                        pdfexport.OwnerPassword = senhaDoPdf;
                        pdfexport.UserPassword = "<PDF_USER_PASSWORD>";
                    }

                    pdfexport.Export(report, nomeDoArquivoPdf);
                }
            }
        }
        /// <summary>
        /// Produces a filled layout rather than a PDF. It binds the data, sizes Picture1 and
        /// prepares the report, then saves the .frx to the temp folder under nomeDoFormato and
        /// returns its bytes. Repeated calls with the same name overwrite that file.
        /// </summary>
        public MemoryStream EditarLayoutRelatorio(List<RelatorioRenegociacao> relatorioRenegociacoes, string nomeDoFormato, MemoryStream formato = null)
        {
            MemoryStream memoryStream;
            var stream = formato ?? ObterStreamFormatoRelatorio(RenegociacaoLayout);
            using (Report report = new Report())
            {
                Res.LocaleFolder = "Localization";
                Res.LoadLocale("Localization\\Portuguese (Brazil).frl");

                report.Load(stream);

                report.RegisterData(relatorioRenegociacoes, "RelatorioRenegociacao");
                report.GetDataSource("RelatorioRenegociacao").Enabled = true;

                // Here an empty list is tolerated: the null-conditional gives a null logo, so
                // Picture1 keeps its layout size.
                var logoEmpresa = relatorioRenegociacoes.FirstOrDefault()
                    ?.LogoEmpresa;

                if (report.FindObject("Picture1") is PictureObject picture1)
                {
                    var height = logoEmpresa?.Altura > 0 ? (float)logoEmpresa.Altura : picture1 != null ? picture1.AbsBounds.Height : 0f;
                    var width = logoEmpresa?.Largura > 0 ? (float)logoEmpresa.Largura : picture1 != null ? picture1.AbsBounds.Width : 0f;
                    picture1.Bounds = new RectangleF(picture1.AbsBounds.X, picture1.AbsBounds.Y, width, height);
                }
                report.Prepare();
                var diretorioFinalDoArquivo = $"{Path.GetTempPath()}\\{nomeDoFormato}.frx";
                report.Save(diretorioFinalDoArquivo);
                // A MemoryStream built over a byte array starts at position 0 and cannot grow.
                memoryStream = new MemoryStream(File.ReadAllBytes(diretorioFinalDoArquivo));   
            }
            return memoryStream;
        }
    }
}
