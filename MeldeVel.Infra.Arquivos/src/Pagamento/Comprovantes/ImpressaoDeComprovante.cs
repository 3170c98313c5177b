/*
 * Renders payment receipts to PDF with FastReport, either to a file on disk or to a memory stream.
 * Each receipt first gets its bank logo loaded from the image directory. The list is then
 * registered as the data source "ComprovantePagamentos" in an .frx template, either passed in or
 * read from the application folder, and the report is prepared. Export goes through an HTML-to-PDF
 * step with NReco when AjustarDpiNoPdf is not false, then through FastReport's own PDF export, and
 * a GC collection runs after each report is disposed.
 */
using FastReport;
using FastReport.Data;
using MeldeVel.Infra.Arquivos.Comum;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Tipos.Extensoes;
using NReco.PdfGenerator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;

namespace MeldeVel.Infra.Arquivos.Pagamento.Comprovantes
{
    /// <summary>
    /// Classe que possui metodos relacionados a impressão de comprovante
    /// </summary>
    public class ImpressaoDeComprovante : IImpressaoDeComprovante
    {
        /// <summary>
        /// Supplies the directory from which bank logo images are read.
        /// </summary>
        private readonly ITodasAsImagensCobranca _todasAsImagensCobranca;

        public ImpressaoDeComprovante(ITodasAsImagensCobranca todasAsImagensCobranca)
        {
            _todasAsImagensCobranca = todasAsImagensCobranca;
        }

        /// <summary>
        /// Opens the named template read-only from Formatos\Pagamento under the directory of the
        /// running executable, using backslash separators, and throws if the file is missing. The
        /// returned FileStream is left open for the caller.
        /// </summary>
        private static Stream ObterStreamFormatoComprovante(string formatoComprovate)
        {
            var currentProcess = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var appLocation = Path.GetDirectoryName(currentProcess);

            var filePath = $"{appLocation}\\Formatos\\Pagamento\\{formatoComprovate}.frx";

            if (!File.Exists(filePath))
                throw new Exception($"Arquivo de Nome [{filePath}] não encontrado!]");

            var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

            return stream;
        }

        /// <summary>
        /// Copies the template into memory; after CopyTo the stream's Position is at its end, so a
        /// reader has to seek back to 0 before loading it.
        /// </summary>
        public MemoryStream ObterLayoutDoComprovante(string nomeDoFormato)
        {
            var stream = ObterStreamFormatoComprovante(nomeDoFormato);

            var ms = new MemoryStream();
            stream.CopyTo(ms);

            return ms;
        }

        /// <summary>
        /// Only requests a generation-0 collection; the class holds nothing but the injected image
        /// source.
        /// </summary>
        public void Dispose()
        {
            GC.Collect(0);
        }

        /// <summary>
        /// Builds one PDF for all receipts and returns its path. The file name is derived from the
        /// first receipt only, and without a supplied format the default template ComprovanteModelo
        /// is used.
        /// </summary>
        public string SalvaPdfComprovanteEObterDiretorio(List<ComprovantePagamento> comprovantes, string diretorioOuNomeDoArquivo, MemoryStream formato = null)
        {

            CarregarLogoBanco(comprovantes);

            string destinoArquivo = FormatarONomeDoArquivoDePdf(comprovantes.FirstOrDefault(), diretorioOuNomeDoArquivo);

            Stream layout = formato ?? ObterStreamFormatoComprovante("ComprovanteModelo");

            using (var report = new Report())
            {
                report.Load(layout);

                // Registers the list under the name the template binds to, with a maximum nesting
                // depth of 4 for its object properties, and enables that source before Prepare.
                report.RegisterData(comprovantes, "ComprovantePagamentos", BOConverterFlags.None, 4);
                report.GetDataSource("ComprovantePagamentos").Enabled = true;
                report.Report.Prepare();

                ExportarHtmlOuPdfParaPdf(report, comprovantes.FirstOrDefault(), destinoArquivo);
            }

            GC.Collect();

            return destinoArquivo;
        }

        /// <summary>
        /// Runs the HTML step, deletes its temporary file if one was written, then always runs the
        /// FastReport PDF export, whose result this method returns: null when writing to a file, a
        /// stream otherwise.
        /// </summary>
        private MemoryStream ExportarHtmlOuPdfParaPdf(Report report, ComprovantePagamento comprovantePagamento, string nomeDoArquivoPdf)
        {
            var nomeHtmlTemporario = ObterOuExportaParaHtmlSeNecessario(report, comprovantePagamento, nomeDoArquivoPdf);

            if (File.Exists(nomeHtmlTemporario))
                File.Delete(nomeHtmlTemporario);

            var pdf = ObterOuGerarPdf(report, nomeDoArquivoPdf);

            return pdf;

        }

        private string ObterOuExportaParaHtmlSeNecessario(Report report, ComprovantePagamento comprovantePagamento, string nomeDoArquivoPdf)
        {
            // Skips the HTML step only when AjustarDpiNoPdf compares equal to false; a null
            // receipt makes the comparison false, so the step still runs.
            if (comprovantePagamento?.AjustarDpiNoPdf == false)
                return string.Empty;
            
            // The temporary name joins a number from 0 to 999 with the current time to
            // milliseconds, using the 12-hour hh field, so that two calls are unlikely to pick the
            // same file.
            int random = new Random().Next(1000);
            string nomeHtmlTemporario = $"ComprovanteHtmlTemp{random}{DateTime.Now.ToString("ddMMyyyyhhmmssfff")}.html";
            string tempFilePath = Path.GetTempPath();

            var htmlExport = new FastReport.Export.Html.HTMLExport
            {
                EmbedPictures = true
            };

            var memoryStreamHtml = new System.IO.MemoryStream();

            var caminhoHtmlTemporario = Path.Combine(tempFilePath, nomeHtmlTemporario);
            htmlExport.Export(report, memoryStreamHtml);
            File.WriteAllBytes(caminhoHtmlTemporario, memoryStreamHtml.ToArray());

            // Page width and height for the converter come from the first report page only.
            var reportPage = (FastReport.ReportPage)report.Pages[0];
            var converterHtmlParaPdf = ConverterHtmlParaPdf(reportPage);

            // With a target path the converter writes the PDF straight to it; the temporary HTML
            // path is returned either way so the caller can delete it.
            if (nomeDoArquivoPdf != null)
            {
                converterHtmlParaPdf.GeneratePdfFromFile(caminhoHtmlTemporario, null, nomeDoArquivoPdf);
                return caminhoHtmlTemporario;

            }

            var memoryPdf = new MemoryStream(converterHtmlParaPdf.GeneratePdfFromFile(caminhoHtmlTemporario, null));
            return caminhoHtmlTemporario;

        }

        /// <summary>
        /// Configures NReco with A4 as the base size, the report page's paper width and height,
        /// margins of 5 on every side and a zoom of 2.
        /// </summary>
        private HtmlToPdfConverter ConverterHtmlParaPdf(ReportPage reportPage)
        {
            return new HtmlToPdfConverter
            {
                Size = PageSize.A4,
                PageWidth = reportPage.PaperWidth,
                PageHeight = reportPage.PaperHeight,
                Margins =
                            {
                                Top = 5,
                                Bottom = 5,
                                Left = 5,
                                Right = 5
                            },
                Zoom = 2
            };
        }

        /// <summary>
        /// Exports inside a FastReportDpi scope that ends once the export finishes, as PDF/A-2b
        /// with compression and JPEG images kept at original resolution, without embedded fonts.
        /// When a path is given the PDF goes to that file, replacing what the HTML step wrote
        /// there, and null is returned.
        /// </summary>
        private static MemoryStream ObterOuGerarPdf(Report report, string nomeDoArquivoPdf)
        {
            using (FastReportDpi.EnterScope())
            {
                var pdfExport = new FastReport.Export.Pdf.PDFExport
                {
                    PdfCompliance = FastReport.Export.Pdf.PDFExport.PdfStandard.PdfA_2b,
                    Compressed = true,
                    EmbeddingFonts = false,
                    Background = false,
                    TextInCurves = false,
                    PrintOptimized = true,
                    JpegCompression = true,
                    ImagesOriginalResolution = true // Mantém imagens em sua resolução original

                };

                if (nomeDoArquivoPdf != null)
                {
                    pdfExport.Export(report, nomeDoArquivoPdf);
                    return null;
                }

                var memoryStreamPdf = new System.IO.MemoryStream();
                pdfExport.Export(report, memoryStreamPdf);
                return memoryStreamPdf;
            }
        }

        /// <summary>
        /// Sets LogoBanco on every receipt in place; if a logo is missing, the exception stops the
        /// loop and earlier receipts keep the logos already set.
        /// </summary>
        private void CarregarLogoBanco(List<ComprovantePagamento> comprovantes)
        {
            comprovantes.ForEach(comprovante =>
            {
                comprovante.LogoBanco = ObterLogobanco(comprovante);
            });
        }

        /// <summary>
        /// Looks for CodigoBanco plus ".jpg" in the image directory, for example 341.jpg for code
        /// 341, and returns its bytes with the path; the error message names BancoPagador rather
        /// than the code.
        /// </summary>
        private Imagem ObterLogobanco(ComprovantePagamento comprovante)
        {
            var caminhoImagens = _todasAsImagensCobranca.ObterCaminhoDasImagens();

            var caminhoLogobanco = Path.Combine(caminhoImagens, comprovante.CodigoBanco + ".jpg");

            if (!caminhoLogobanco.VerificaSeOArquivoExiste())
                throw new Exception($"Logo para Banco [{comprovante.BancoPagador}] não encontrada!");

            byte[] imagemLogo = File.ReadAllBytes(caminhoLogobanco);

            var imagem = new Imagem
            {
                Conteudo = imagemLogo,
                Arquivo = caminhoLogobanco
            };

            return imagem;
        }

        /// <summary>
        /// Splits the input into directory and name. "C:\out\recibo.pdf" gives directory C:\out and
        /// name recibo.pdf. "C:\out\lote" has no extension, so the whole string is the directory
        /// and the name is generated. Null or empty uses the temp directory and a generated name,
        /// and a bare name such as "recibo.pdf" has an empty directory and also lands in the temp
        /// directory.
        /// </summary>
        public string FormatarONomeDoArquivoDePdf(ComprovantePagamento comprovantePagamento, string diretorioOuNomeDoArquivo)
        {
            var diretorio = string.Empty;
            var nomeArquivo = string.Empty;

            if (!string.IsNullOrEmpty(diretorioOuNomeDoArquivo))
            {
                diretorio = Path.GetDirectoryName(diretorioOuNomeDoArquivo);
                nomeArquivo = Path.GetFileName(diretorioOuNomeDoArquivo);

                var extensao = Path.GetExtension(diretorioOuNomeDoArquivo);

                if (string.IsNullOrEmpty(extensao))
                {
                    diretorio = diretorioOuNomeDoArquivo;
                    nomeArquivo = string.Empty;
                }
            }

            var arquivo = nomeArquivo;
            var local = !string.IsNullOrEmpty(diretorio) ? diretorio : Path.GetTempPath();

            // Only a supplied directory is created, never the temp directory. A generated name
            // reads NomeFavorecido, so comprovantePagamento must not be null then; an empty list
            // in SalvaPdfComprovanteEObterDiretorio passes null here.
            CriarDiretorioSeNaoExiste(diretorio);

            // The generated name uses NomeFavorecido and NumeroBoleto, without characters invalid
            // in file names. Supplied names have "/" and "&" removed.
            arquivo = string.IsNullOrEmpty(arquivo) ? RemoverCaracteresInvalidos($"Comprovante_Pagamento_{comprovantePagamento.NomeFavorecido}_{comprovantePagamento.NumeroBoleto}.pdf") : arquivo.Replace("/", "").Replace("&", "");

            var caminhoCompleto = Path.Combine(local, arquivo);

            return caminhoCompleto;
        }

        /// <summary>
        /// Splitting on the invalid characters and joining the pieces drops them, so "Loja A/B"
        /// becomes "Loja AB".
        /// </summary>
        private static string RemoverCaracteresInvalidos(string nome)
        {
            return string.Concat(nome.Split(Path.GetInvalidFileNameChars()));
        }

        private void CriarDiretorioSeNaoExiste(string diretorioDestino)
        {
            if (string.IsNullOrEmpty(diretorioDestino))
                return;

            if (!Directory.Exists(diretorioDestino))
                Directory.CreateDirectory(diretorioDestino);
        }

        /// <summary>
        /// Runs the same steps as SalvaPdfComprovanteEObterDiretorio for a single receipt, but with
        /// no target path, so the PDF from ObterOuGerarPdf comes back as a memory stream paired
        /// with the receipt.
        /// </summary>
        public KeyValuePair<ComprovantePagamento, MemoryStream> ObterComprovantesParaImpressao(ComprovantePagamento comprovante, string diretorioOuNomeDoArquivo, MemoryStream formato = null)
        {
            CarregarLogoBanco(new List<ComprovantePagamento> { comprovante });

            Stream layout = formato ?? ObterStreamFormatoComprovante("ComprovanteModelo");

            KeyValuePair<ComprovantePagamento, MemoryStream> Resultado;

            using (var report = new Report())
            {
                report.Load(layout);

                report.RegisterData(new List<ComprovantePagamento> { comprovante }, "ComprovantePagamentos", BOConverterFlags.None, 4);
                report.GetDataSource("ComprovantePagamentos").Enabled = true;
                report.Report.Prepare();

                var memoryPdf = ExportarHtmlOuPdfParaPdf(report, comprovante, null);

                Resultado = new KeyValuePair<ComprovantePagamento, MemoryStream>(comprovante, memoryPdf);
            }

            GC.Collect();

            return Resultado;
        }
    }
}
