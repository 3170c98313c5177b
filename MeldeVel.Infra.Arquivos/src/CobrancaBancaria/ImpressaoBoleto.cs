using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FastReport;
using FastReport.Data;
using FastReport.Export.Pdf;
using MeldeVel.Infra.Arquivos.Comum;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Prints slips to PDF through a FastReport template: the account's own template when one is
    /// given, otherwise the named template from the Formatos\Cobranca folder beside the program.
    /// The documents are the template's "DocumentoCobranca" data source.
    /// </summary>
    public class ImpressaoBoleto : IImpressaoBoleto, IDisposable
    {
        private const string FonteDeDados = "DocumentoCobranca";

        /// <summary>
        /// One PDF per document, in the documents' order.
        /// </summary>
        public Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato = null)
        {
            var boletos = new Dictionary<DocumentoCobranca, MemoryStream>();
            foreach (var documento in documentos)
                boletos[documento] = GerarPdf(new List<DocumentoCobranca> { documento }, formatoBoleto, formato);

            return boletos;
        }

        /// <summary>
        /// A booklet: the documents go by groups of nrParcela into one PDF, and each document of a
        /// group points to the group's PDF.
        /// </summary>
        public Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoCarneParaImpressao(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato = null, int nrParcela = 3)
        {
            var boletos = new Dictionary<DocumentoCobranca, MemoryStream>();
            var tamanhoDoGrupo = Math.Max(1, nrParcela);
            for (var inicio = 0; inicio < documentos.Count; inicio += tamanhoDoGrupo)
            {
                var grupo = documentos.Skip(inicio).Take(tamanhoDoGrupo).ToList();
                var pdf = GerarPdf(grupo, formatoBoleto, formato);
                grupo.ForEach(documento => boletos[documento] = pdf);
            }

            return boletos;
        }

        /// <summary>
        /// The template's bytes, read into memory; the stream is left at its start.
        /// </summary>
        public MemoryStream ObterLayoutDeBoleto(string nomeDoFormato)
        {
            using (var arquivo = AbrirFormato(nomeDoFormato))
            {
                var memoria = new MemoryStream();
                arquivo.CopyTo(memoria);
                memoria.Position = 0;
                return memoria;
            }
        }

        /// <summary>
        /// Prepares the template with the document, saves it to the temp folder under nomeDoFormato
        /// and returns its bytes, for the template designer to open.
        /// </summary>
        public MemoryStream EditarLayoutDoBoleto(DocumentoCobranca documento, MemoryStream formato, string nomeDoFormato)
        {
            using (var report = CarregarRelatorio(new List<DocumentoCobranca> { documento }, nomeDoFormato, formato))
            {
                report.Prepare();
                var arquivo = Path.Combine(Path.GetTempPath(), $"{nomeDoFormato}.frx");
                report.Save(arquivo);
                return new MemoryStream(File.ReadAllBytes(arquivo));
            }
        }

        public void Dispose()
        {
            GC.Collect(0);
        }

        private MemoryStream GerarPdf(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato)
        {
            using (var report = CarregarRelatorio(documentos, formatoBoleto, formato))
            {
                report.Prepare();
                var pdf = new MemoryStream();
                using (FastReportDpi.EnterScope())
                {
                    new PDFExport { Compressed = true, EmbeddingFonts = false, Background = false, PrintOptimized = true }.Export(report, pdf);
                }

                pdf.Position = 0;
                return pdf;
            }
        }

        private Report CarregarRelatorio(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato)
        {
            var report = new Report();
            if (formato != null)
            {
                formato.Position = 0;
                report.Load(formato);
            }
            else
            {
                using (var arquivo = AbrirFormato(formatoBoleto))
                    report.Load(arquivo);
            }

            report.RegisterData(documentos, FonteDeDados, BOConverterFlags.None, 3);
            report.GetDataSource(FonteDeDados).Enabled = true;
            return report;
        }

        private static Stream AbrirFormato(string nomeDoFormato)
        {
            var pasta = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule?.FileName ?? "") ?? "";
            var arquivo = Path.Combine(pasta, "Formatos", "Cobranca", $"{nomeDoFormato}.frx");
            if (!File.Exists(arquivo))
                throw new Exception($"Arquivo de Nome [{arquivo}] não encontrado!");

            return new FileStream(arquivo, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
