/*
 * Writes charge-slip PDFs to disk and returns the path it used. Each public method first resolves
 * a target path through FormatarONomeDoArquivoDePdf. That method expands directory and file-name
 * templates against the slip's field values. It then picks a folder in this order: an explicit
 * folder, the company folder, then the temp folder. When the company saves slips, it may add
 * contract and date subfolders. The single-slip and report methods skip writing when the stream
 * already matches the file on disk. The list methods always rebuild the PDF by appending the
 * streams in order to an empty document.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using DevExpress.Pdf;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public class TodasAsExportacaoDeBoletoDeCobrancaStream : ITodasAsExportacaoDeBoletoDeCobrancaStream
    {
        /// <summary>
        /// Supplies the slip's field values that fill file-name and folder templates.
        /// </summary>
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        /// <summary>
        /// Parses, converts and expands the string templates used for folders and file names.
        /// </summary>
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

        public TodasAsExportacaoDeBoletoDeCobrancaStream(
            ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            ITodasAsTemplateDeString todasAsTemplateDeString)
        {
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todasAsTemplateDeString = todasAsTemplateDeString;
        }

        public string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null, string senhaDoPdf = null)
        {
            string filePath = FormatarONomeDoArquivoDePdf(boletoEImagem, empresaLocal, diretorioOuNomeDoArquivo);

            // When the stream already matches the file at the computed path, nothing is written
            // and the existing path is returned. Otherwise the list overload rebuilds the file
            // from a one-item list, and that path comes from the same arguments.
            if (!boletoEImagem.Value.VerificaSeOArquivoExisteESaoIguais(filePath))
                filePath = SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(new List<KeyValuePair<BoletoDeCobranca, MemoryStream>> { boletoEImagem }, empresaLocal, diretorioOuNomeDoArquivo, senhaDoPdf);

            return filePath;
        }
        public string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosImpressaoDaNota, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null, string senhaDoPdf = null, List<RelatorioModeloFatura> relatoriosModelosFaturas = null)
        {
            // Only the first slip names the file, so a multi-slip PDF is named after that slip.
            string filePath = FormatarONomeDoArquivoDePdf(boletosImpressaoDaNota.FirstOrDefault(), empresaLocal, diretorioOuNomeDoArquivo);

            using (PdfDocumentProcessor pdfDocumentProcessor = new PdfDocumentProcessor())
            {
                // Every slip stream and report is appended into this empty document, and it is
                // written only once at the end.
                pdfDocumentProcessor.CreateEmptyDocument(filePath);
                boletosImpressaoDaNota.ForEach(boletoEImagem =>
                {
                    pdfDocumentProcessor.AppendDocument(boletoEImagem.Value);

                    if (relatoriosModelosFaturas != null && relatoriosModelosFaturas.Count > 0)
                    {
                        // Reports are matched to a slip by Codigo, and only the first match is
                        // appended, right after its slip. So the pages go slip A, report A, slip
                        // B, and so on.
                        RelatorioModeloFatura relatorioModelo = relatoriosModelosFaturas
                            .FirstOrDefault(x => x.BoletoDeCobranca.Codigo == boletoEImagem.Key.Codigo);
                        if (relatorioModelo != null)
                            pdfDocumentProcessor.AppendDocument(relatorioModelo.RelatorioImagem);
                    }
                });
                // A null or empty password saves the PDF unencrypted.
                if (!string.IsNullOrEmpty(senhaDoPdf))
                {
                    var pdfEncryptionOptions = new PdfEncryptionOptions();

                    // Definir permissões */
                    pdfEncryptionOptions.PrintingPermissions = PdfDocumentPrintingPermissions.Allowed;
                    // With these options, readers may print but cannot copy content, and
                    // modification is limited to document assembly.
                    pdfEncryptionOptions.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.NotAllowed;
                    pdfEncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.DocumentAssembling;
                    pdfEncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.Allowed;

                    // Definir senha do proprietário 
                    pdfEncryptionOptions.OwnerPasswordString = senhaDoPdf;

                    // Definir senha do usuário
                    pdfEncryptionOptions.UserPasswordString = senhaDoPdf;

                    // Escolher algoritmo para criptografar o documento 
                    pdfEncryptionOptions.Algorithm = PdfEncryptionAlgorithm.AES128;

                    // Salvar o documento 
                    pdfDocumentProcessor.SaveDocument(filePath, new PdfSaveOptions() { EncryptionOptions = pdfEncryptionOptions }, false);
                }
                else
                {
                    pdfDocumentProcessor.SaveDocument(filePath);
                }
            }

            return filePath;
        }

        public string SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(RelatorioModeloFatura relatorioModeloFatura, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null)
        {
            // Pairs the report image with its slip so the slip's file-name rules apply to the
            // report too.
            KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEmMemoriaStream = new KeyValuePair<BoletoDeCobranca, MemoryStream>(relatorioModeloFatura.BoletoDeCobranca, relatorioModeloFatura.RelatorioImagem);
            string filePath = FormatarONomeDoArquivoDePdf(boletoEmMemoriaStream, empresaLocal, diretorioOuNomeDoArquivo);
            string fileName = Path.GetFileName(filePath);
            string tipoDoModeloDoRelatorio = relatorioModeloFatura.Nome ?? "RelatorioDeFatura";
            // Prefixes the report name, or "RelatorioDeFatura" when Nome is null. For example,
            // C:\b\Boleto123.pdf becomes C:\b\RelatorioDeFatura_Boleto123.pdf.
            string novoNomeDoArquivo = tipoDoModeloDoRelatorio + "_" + fileName;
            filePath = filePath.Replace(fileName ?? "", novoNomeDoArquivo);
            // The raw report bytes are written as-is, and only when they differ from what is
            // already at the path.
            if (!boletoEmMemoriaStream.Value.VerificaSeOArquivoExisteESaoIguais(filePath))
                File.WriteAllBytes(filePath, boletoEmMemoriaStream.Value.ToArray());
            return filePath;
        }

        public string SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(List<ExportacaoParametro> boletosImpressaoDaNota)
        {
            // The first parameter alone decides the output path for the whole batch.
            string filePath = boletosImpressaoDaNota?.FirstOrDefault()?.DiretorioOuNomeDoArquivo;
            string fileName = Path.GetFileName(filePath);
            if (string.IsNullOrEmpty(filePath))
            {
                throw new Exception("É necessário informar o diretorio/nome do arquivo para exportação de boletos em lote");
            }

            // A path that ends in a separator has no file name, so a timestamped name with the
            // pattern boletosEmLote_ddMMyyyyHHmmss.pdf is placed in that folder.
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = $"boletosEmLote_{DateTime.Now:ddMMyyyyHHmmss}.pdf";
                filePath = Path.Combine(Path.GetDirectoryName(filePath) ?? "", fileName);
            }

            // Any existing file is removed first, so the batch output always replaces it.
            if (File.Exists(filePath))
                File.Delete(filePath);

            using (PdfDocumentProcessor pdfDocumentProcessor = new PdfDocumentProcessor())
            {
                pdfDocumentProcessor.CreateEmptyDocument(filePath);
                // Slip codes already appended across all parameters. A slip that appears in
                // several parameters is output only once, with the copy count of the first
                // parameter that held it.
                List<int> boletosExportados = new List<int>();
                // A separate set of codes for reports, so deduplicating reports does not suppress
                // the slip with the same code.
                List<int> boletosExportadosRelatorio = new List<int>();
                boletosImpressaoDaNota.ForEach(p =>
                {
                    // Invoice documents are not deduplicated. Each one is appended
                    // NumeroCopiaDanfe times, and a count of zero or less appends none.
                    p.NomesDosDanfes?.ForEach(d =>
                    {
                        for (int i = 0; i < p.NumeroCopiaDanfe; i++)
                        {
                            pdfDocumentProcessor.AppendDocument(d);
                        }
                    });
                    // For each parameter the pages go invoices, then slips, then reports. For
                    // example, with NumeroCopiaBoletos 2 and slip 7 in two parameters, slip 7
                    // gives two pages from the first parameter and none from the second.
                    p.BoletosImagem?.ForEach(d =>
                    {
                        if (boletosExportados.Exists(x => x == d.Key.Codigo))
                            return;
                        for (int i = 0; i < p.NumeroCopiaBoletos; i++)
                        {
                            pdfDocumentProcessor.AppendDocument(d.Value);
                        }
                        boletosExportados.Add(d.Key.Codigo);
                    });
                    p.RelatorioImpressao?.ForEach(d =>
                    {
                        if (boletosExportadosRelatorio.Exists(x => x == d.BoletoDeCobranca.Codigo))
                            return;
                        // Reports reuse the slip copy count, not a count of their own.
                        for (int i = 0; i < p.NumeroCopiaBoletos; i++)
                        {
                            pdfDocumentProcessor.AppendDocument(d.RelatorioImagem);
                        }
                        boletosExportadosRelatorio.Add(d.BoletoDeCobranca.Codigo);
                    });
                });
                pdfDocumentProcessor.SaveDocument(filePath);
            }

            return filePath;
        }

        private string FormatarONomeDoArquivoDePdf(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, EmpresaLocal empresaLocal, string diretorioOuNomeDoArquivo = null)
        {
            string diretorioDoBoleto = string.Empty;
            // When the company saves slips, its configured folder template is expanded and created
            // here, even if an explicit path is passed.
            if (empresaLocal.SalvarBoleto)
            {
                diretorioDoBoleto = ObterCaminhoDiretorioFormatado(boletoEImagem, empresaLocal, empresaLocal.DiretorioParaBoleto);
                CriarDiretorioSeNaoExiste(diretorioDoBoleto);
            }

            // The caller's argument is itself treated as a template before it is split into folder
            // and file name.
            diretorioOuNomeDoArquivo = ObterCaminhoDiretorioFormatado(boletoEImagem, empresaLocal, diretorioOuNomeDoArquivo);
            string diretorio = string.Empty;
            string nomeDoArquivo = string.Empty;
            if (!string.IsNullOrEmpty(diretorioOuNomeDoArquivo))
            {
                diretorio = Path.GetDirectoryName(diretorioOuNomeDoArquivo);
                nomeDoArquivo = Path.GetFileName(diretorioOuNomeDoArquivo);
                string extension = Path.GetExtension(diretorioOuNomeDoArquivo);
                // With no extension, the whole value counts as a folder. For example, C:\out\a.pdf
                // gives folder C:\out and name a.pdf, while C:\out\lote gives folder C:\out\lote
                // and no name.
                if (string.IsNullOrEmpty(extension))
                {
                    diretorio = diretorioOuNomeDoArquivo;
                    nomeDoArquivo = string.Empty;
                }
            }

            string nomePdf = nomeDoArquivo;
            // Folder priority is the explicit folder, then the company slip folder when
            // SalvarBoleto is set, then the system temp path.
            string caminhoDoDiretorio = !string.IsNullOrEmpty(diretorio) ? ObterCaminhoDiretorioFormatado(boletoEImagem, empresaLocal, diretorio) : empresaLocal.SalvarBoleto ? diretorioDoBoleto : Path.GetTempPath();
            
            if (string.IsNullOrEmpty(nomeDoArquivo))
            {
                var campos = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boletoEImagem.Key, empresaLocal, false);

                string boletoOuFatura = boletoEImagem.Key.TipoCobrancaEnum == MeldeVel.Infra.Arquivos.Bancos.TipoCobrancaEnum.OutrosRecebiveis ? "Fatura" : "Boleto";
                // Without a company template, the default name is "Boleto" or "Fatura" (for
                // OutrosRecebiveis) followed by NumeroDeControle. For example, control number 123
                // gives Boleto123.pdf.
                string template = string.IsNullOrEmpty(empresaLocal.NomeDoPdfDoBoleto) ? $"{boletoOuFatura}{boletoEImagem.Key.NumeroDeControle}.pdf" : empresaLocal.NomeDoPdfDoBoleto;
                List<string> camposDoBoleto = _todasAsTemplateDeString.ObterParametrosDaString(template);
                string templateConvertido = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(template, camposDoBoleto);
                // Expanded values have every "/" and "&" removed, so a field value cannot add a
                // forward-slash path segment.
                nomePdf = _todasAsTemplateDeString.ObterTemplateDaString(campos, templateConvertido).Replace("/", "").Replace("&", "");

            }


            // Contract and date subfolders are added only when the name was generated here. A
            // caller-supplied file name keeps its folder unchanged.
            if (empresaLocal.SalvarBoleto && string.IsNullOrEmpty(nomeDoArquivo))
            {
                caminhoDoDiretorio = ObterCaminhoDoArquivo(boletoEImagem, empresaLocal, caminhoDoDiretorio);
            }

            string caminhoCompleto = Path.Combine(caminhoDoDiretorio, nomePdf);
            return caminhoCompleto;
        }


        private string ObterCaminhoDiretorioFormatado(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, EmpresaLocal empresaLocal, string caminhoDiretorio)
        {
            string retorno;
            var campos = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boletoEImagem.Key, empresaLocal, false);
            string template = caminhoDiretorio ?? string.Empty;
            List<string> camposDoBoleto = _todasAsTemplateDeString.ObterParametrosDaString(template);
            string templateConvertido = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(template, camposDoBoleto);
            // Removes every "/" and "&" from the expanded path, so only backslash separators
            // survive in a templated folder.
            retorno = _todasAsTemplateDeString.ObterTemplateDaString(campos, templateConvertido).Replace("/", "").Replace("&", "");
            return retorno;
        }

        private string ObterCaminhoDoArquivo(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, EmpresaLocal empresaLocal, string caminhoDoArquivo)
        {
            // Contract comes before date, which gives base\{ContratoId}\yyyy\MM\dd. For example,
            // contract 42 lands under base\42\ and then the year, month and day folders.
            if (empresaLocal.OrganizarDiretorioPorContrato)
            {
                caminhoDoArquivo = ObterNomeDoArquivoComContrato(boletoEImagem, caminhoDoArquivo);
            }

            if (empresaLocal.OrganizarDiretorioPorData)
            {
                caminhoDoArquivo = ObterNomeDoArquivoComDataDeCriacao(boletoEImagem, caminhoDoArquivo);
            }

            return caminhoDoArquivo;
        }

        private string ObterNomeDoArquivoComDataDeCriacao(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, string caminhoDoArquivo)
        {
            // The folders follow the slip's generation date, not the date of export.
            string ano = boletoEImagem.Key.DataGeracaoBoleto.ToString("yyyy");
            string mes = boletoEImagem.Key.DataGeracaoBoleto.ToString("MM");
            string dia = boletoEImagem.Key.DataGeracaoBoleto.ToString("dd");
            string pathDoAno = Path.Combine(caminhoDoArquivo, ano);
            string pathDoMes = Path.Combine(pathDoAno, mes);
            caminhoDoArquivo = Path.Combine(pathDoMes, dia);
            CriarDiretorioSeNaoExiste(caminhoDoArquivo);
            return caminhoDoArquivo;
        }

        private string ObterNomeDoArquivoComContrato(KeyValuePair<BoletoDeCobranca, MemoryStream> boletoEImagem, string caminhoDoArquivo)
        {
            int idContrato = boletoEImagem.Key.ContratoId;
            caminhoDoArquivo = Path.Combine(caminhoDoArquivo, idContrato.ToString());
            CriarDiretorioSeNaoExiste(caminhoDoArquivo);
            return caminhoDoArquivo;
        }

        private void CriarDiretorioSeNaoExiste(string diretorioDestino)
        {
            // An empty path is ignored, so a company with no configured folder creates nothing.
            if (string.IsNullOrEmpty(diretorioDestino)) return;
            try
            {
                if (!Directory.Exists(diretorioDestino))
                    Directory.CreateDirectory(diretorioDestino);
            }
            catch (Exception e)
            {
                // Failures are rethrown with the original message and the target path. The
                // original exception is not attached as the inner exception.
                throw new Exception($"Erro [{e.Message}] ao tentar criar o diretorio [{diretorioDestino}] para exportação do Boleto");
            }
        }
    }
}
