/*
 * Resolves the on-disk DANFE PDF or fiscal XML of a billing document, decides which NF-e and NFS-e
 * documents are authorised for printing or for issuing a slip, and prints DANFEs. The public
 * lookups first pick the company whose settings apply, switching to the document's branch when it
 * differs. They then pass the model and company-flag gates in ValidoParaDanfeEXml and dispatch, by
 * model code, UsarNfeTerceiro and SoftwareTerceiroNfeEnum, to one record store: Tax One documents,
 * invoice-process records, or the T1 or ObtaVan NF-e and NFS-e stores. Every directory search runs
 * through LocalizarArquivoFiscal, which resolves period variables, tries the company's name
 * pattern and then fixed names. The log delegate is shared state that only ImprimirDanfe sets, so
 * lookups made before that call log nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
// ReSharper disable UnusedMethodReturnValue.Local

// ReSharper disable SuggestBaseTypeForParameter

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    /// <summary>
    /// Finds the authorised DANFE (PDF) and XML files of billing documents across the Tax One, T1
    /// and ObtaVan back ends, filters printable documents by authorisation, checks status before a
    /// slip is issued, and prints DANFEs. An empty string means nothing was found.
    /// </summary>
    public class ServicoDeDanfeXml : IServicoDeDanfeXml
    {
        /// <summary>
        /// The record stores are all queried with the pair (document type as int, DocumentoId). A
        /// null result means no fiscal record exists for the document, and every lookup method
        /// treats that as not authorised.
        /// </summary>
        private readonly ITodosOsTaxOneDocumento _todosOsTaxOneDocumento;
        private readonly ITodasAsInvoiceProcesso _todasAsInvoiceProcesso;
        private readonly ITodasAsImpressaoBoletoOuDanfe _todasAsImpressaoBoletoOuDanfe;
        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly ITodasAsNfesSkil _todasAsNfesSkil;
        private readonly ITodasAsNfeObtaVan _todasAsNfeObtaVan;
        private readonly ITodasAsNfsesSkil _todasAsNfsesSkil;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly ITodasAsNfseObtaVan _todasAsNfseObtaVan;
        private readonly IServicoDeLocalizacaoDeArquivoFiscal _servicoDeLocalizacaoDeArquivoFiscal;

        /// <summary>
        /// Read once in the constructor. Only UsarProcessadorAlternativoImpressaoBoleto is used, in
        /// ImprimirDanfe, so a settings change made after construction is not seen by this
        /// instance.
        /// </summary>
        private readonly ConfiguracaoGeral _configuracaoGeral;

        /// <summary>
        /// Lowercase extensions. They are appended to every fixed candidate name and passed to the
        /// pattern search, so a file saved as ".PDF" only matches if the file system ignores case.
        /// </summary>
        private const string ExtensaoDoDanfe = ".pdf";
        private const string ExtensaoDoXml = ".xml";

        /// <summary>
        /// Each access builds a new list. The lookups test membership against
        /// ModeloDaNota?.ToUpper() without trimming, so "nfe" matches "NFE", but " 55" with a
        /// leading space matches no list. A null model gives a null key, which matches nothing.
        /// </summary>
        public List<string> ModelosNfe => new List<string> { "55", "NF-E", "NFE", "65", "NFC-E", "NFC" };
        public List<string> ModelosNfse => new List<string> { "99", "NFS-E", "NFSE" };
        public List<string> ModeloNf21 => new List<string> { "21" };
        public List<string> ModeloNf22 => new List<string> { "22" };
        /// <summary>
        /// Integer statuses are compared with StatusId on Tax One documents and with Status on
        /// invoice-process records. The same list serves both NF-e and NFS-e.
        /// </summary>
        public List<int> StatusNfeNfseAutorizada => new List<int> { 4, 24 };
        /// <summary>
        /// Third-party statuses are strings. T1 NF-e needs "3", T1 NFS-e needs "10001", and both
        /// ObtaVan lists hold "2".
        /// </summary>
        private List<string> StatusNfeTerceiroT1Autorizada => new List<string> { "3" };
        private List<string> StatusNfseTerceiroT1Autorizada => new List<string> { "10001" };
        private List<string> StatusNfeTerceiroObtaVanNfeAutorizada => new List<string> { "2" };
        private List<string> StatusNfeTerceiroObtaVanNfseAutorizada => new List<string> { "2" };

        /// <summary>
        /// Assigned only in ImprimirDanfe and never cleared, so later lookups on the same instance
        /// keep logging to the last delegate given. While it is null, every ?.Invoke does nothing,
        /// and ImprimirDanfe rethrows print errors instead of logging them.
        /// </summary>
        private Action<string, object> LogDeErroServico { get; set; }

        /// <summary>
        /// Performs no null checks. The general settings are fetched here through Obter(), so the
        /// settings service must be usable at construction time.
        /// </summary>
        public ServicoDeDanfeXml(ITodosOsTaxOneDocumento todosOsTaxOneDocumento,
            ITodasAsInvoiceProcesso todasAsInvoiceProcesso,
            ITodasAsImpressaoBoletoOuDanfe todasAsImpressaoBoletoOuDanfe,
            ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
            ITodasAsNfesSkil todasAsNfesSkil,
            ITodasAsNfeObtaVan todasAsNfeObtaVan,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            ITodasAsNfseObtaVan todasAsNfseObtaVan,
            ITodasAsNfsesSkil todasAsNfsesSkil,
            IServicoDeLocalizacaoDeArquivoFiscal servicoDeLocalizacaoDeArquivoFiscal)
        {
            _servicoDeLocalizacaoDeArquivoFiscal = servicoDeLocalizacaoDeArquivoFiscal;
            _todosOsTaxOneDocumento = todosOsTaxOneDocumento;
            _todasAsInvoiceProcesso = todasAsInvoiceProcesso;
            _todasAsImpressaoBoletoOuDanfe = todasAsImpressaoBoletoOuDanfe;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todasAsNfesSkil = todasAsNfesSkil;
            _todasAsNfeObtaVan = todasAsNfeObtaVan;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _todasAsNfseObtaVan = todasAsNfseObtaVan;
            _todasAsNfsesSkil = todasAsNfsesSkil;
            _configuracaoGeral = servicoDeConfiguracoesGerais.Obter();
        }

        /// <summary>
        /// Returns the full path of an existing DANFE PDF, or an empty string. Model 21/22
        /// documents take their own path before the Tax and third-party gate. Every other model
        /// must pass that gate and ValidoParaDanfeEXml before one of the NF-e or NFS-e lookups
        /// builds the search.
        /// </summary>
        public string ObterNomeDoDanfe(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // An empty model returns at once with no log. A whitespace-only model gets past this
            // check and is rejected later by ValidoParaDanfeEXml, which logs it.
            if (string.IsNullOrEmpty(documentoOuParcela.ModeloDaNota))
                return string.Empty;

            var empresaLocalParaAsNotasFiscais = empresaLocal;
            // A document from another branch uses that branch's company settings, loaded from the
            // same BancoDeDados. For example, a caller with CodigoDaFilial 1 and a document with
            // FilialId 3 load branch 3, while FilialId 0 or a negative value keeps the caller's
            // company.
            if (empresaLocal.CodigoDaFilial != documentoOuParcela.FilialId && documentoOuParcela.FilialId > 0)
            {
                empresaLocalParaAsNotasFiscais = _servicoDeEmpresaLocal.ObterEmpresaOuExcessao(empresaLocal.BancoDeDados, documentoOuParcela.FilialId);
            }

            // Model 21 and 22 are checked before the Tax and third-party gate below, so their PDFs
            // are found even when the company has none of those options enabled.
            var notaModelo21Ou22 = ModeloNf21.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) ||
                         ModeloNf22.Contains(documentoOuParcela.ModeloDaNota?.ToUpper());

            if (notaModelo21Ou22)
            {
                // Receives the caller's empresaLocal, not the branch company resolved above, so
                // the model 21/22 directories and the CodigoDaFilial in the file name come from
                // the caller's company.
                return ObterDanfeParaModelo21OuModelo22(empresaLocal, documentoOuParcela);
            }

            var tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa = new List<TipoSoftwareTerceiroNfeEnum> { TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse, TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1, TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe };

            // Passes when UsaTaxNfe or UsaTaxNfse is on, or when UsarNfeTerceiro is on with one of
            // the three listed back ends. For example, both Tax flags off with UsarNfeTerceiro on
            // but another SoftwareTerceiroNfeEnum value logs and returns empty.
            if (!empresaLocalParaAsNotasFiscais.UsaTaxNfe && !empresaLocalParaAsNotasFiscais.UsaTaxNfse && (!empresaLocalParaAsNotasFiscais.UsarNfeTerceiro || !tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa.Contains(empresaLocalParaAsNotasFiscais.SoftwareTerceiroNfeEnum)))
            {
                LogDeErroServico?.Invoke("Nos parametros da empresa não esta habilitada a opção Usa TaxPlus NFE / Usa TaxPlus NFS-E  / NFE Terceiro ObtaVanNFe / NFE Terceiro T1", null);
                return string.Empty;
            }

            // The gate above accepts UsaTaxNfse alone, but ValidoParaDanfeEXml also rejects an
            // NF-e model unless UsaTaxNfe or a listed third-party back end is on.
            if (!ValidoParaDanfeEXml(empresaLocalParaAsNotasFiscais, documentoOuParcela)) return string.Empty;

            // NF-e models go to the invoice-process lookup, or to the third-party lookup when
            // UsarNfeTerceiro is on. Any other model reaching here is NFS-e, because
            // ValidoParaDanfeEXml has already rejected models outside both lists.
            return ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) ? !empresaLocalParaAsNotasFiscais.UsarNfeTerceiro ? ObterNomeDoDanfeParaNfe(empresaLocalParaAsNotasFiscais, documentoOuParcela) : ObterNomeDoDanfeParaNfeTerceiro(empresaLocalParaAsNotasFiscais, documentoOuParcela) : ObterNomeDoDanfeParaNfse(empresaLocalParaAsNotasFiscais, documentoOuParcela);
        }

        private string ObterNomeDoDanfeParaNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Returns empty with no log, so callers such as ImprimirDanfe treat the NFS-e DANFE as
            // not found.
            if (empresaLocal.DanfeNFSeViaLink)
            {
                return string.Empty;
            }

            return !empresaLocal.UsarNfeTerceiro ? ObterNomeDanfeParaNfse(empresaLocal, documentoOuParcela) : ObterNomeDanfeParaNfseTerceiro(empresaLocal, documentoOuParcela);
        }

        private string ObterNomeDanfeParaNfseTerceiro(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Among third-party back ends only ObtaVanNFeNfse has NFS-e records here. T1 and
            // ObtaVanNFe get no NFS-e DANFE.
            if (empresaLocal.UsarNfeTerceiro && empresaLocal.SoftwareTerceiroNfeEnum != TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse)
                return string.Empty;

            var idDoDocumento = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
            // Only the ObtaVan NFS-e store is read. The guard above has already returned for the
            // other third-party back ends.
            var nfseTerceiro = _todasAsNfseObtaVan.ObterPor(empresaLocal, idDoDocumento);

            if (nfseTerceiro == null || !StatusNfeTerceiroObtaVanNfseAutorizada.Contains(nfseTerceiro.StatusNota))
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento [DocEntry: {documentoOuParcela.DocumentoId}, " +
                                         $"DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], do parceiro" +
                                         $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] para procura do DANFE\n" +
                                         $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            // The directory's period variables are resolved from DataEmissao. For example,
            // NumeroNfse 123 gives the fixed candidate NFSe_123_<EmpresaCnpj after
            // RemovaSimbolos>.pdf, which is tried only when the configured pattern finds nothing.
            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioDanfeNfse,
                DataDoDocumentoFiscal = nfseTerceiro.DataEmissao,
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeDanfeNfse,
                Extensao = ExtensaoDoDanfe,
                DocumentoFiscal = nfseTerceiro,
                NomesFixos = new List<string>
                {
                    $"NFSe_{nfseTerceiro.NumeroNfse}_{nfseTerceiro.EmpresaCnpj.RemovaSimbolos()}{ExtensaoDoDanfe}"
                }
            };
            var caminhoDoArquivo = LocalizarArquivoFiscal(busca);
            if (!string.IsNullOrWhiteSpace(caminhoDoArquivo))
            {
                LogDeErroServico?.Invoke($"Arquivo de DANFE para o documento [DocEntry:{documentoOuParcela.DocumentoId}] do parceiro " + $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] localizado", null);
                return caminhoDoArquivo;
            }

            // When QueryNfse is filled, the not-found log is skipped and the method still returns
            // empty. This same pattern is used by every DANFE lookup.
            if (!string.IsNullOrEmpty(documentoOuParcela.QueryNfse)) return string.Empty;
            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de Danfe [{busca.DescricaoDosNomesProcurados}] no diretório [{empresaLocal.DiretorioDanfeNfse}]", null);
            return string.Empty;
        }

        private string ObterNomeDanfeParaNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // The Tax One record is fetched by type and id. Its StatusId must be one of the values
            // in StatusNfeNfseAutorizada before any file is searched.
            var documentoNfse = _todosOsTaxOneDocumento.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);

            if (documentoNfse == null || !StatusNfeNfseAutorizada.Contains(documentoNfse.StatusId))
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento [DocEntry: {documentoOuParcela.DocumentoId}, " +
                                         $"DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], do parceiro" +
                                         $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] para procura do DANFE\n" +
                                         $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var mensagemLog =
                $"Arquivo de DANFE para o documento [DocEntry:{documentoOuParcela.DocumentoId}] do parceiro " +
                $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] localizado";

            // The fixed names are tried in order. For example, SerialNfSe 456 tries NFSE_456.pdf
            // and then NFSE_ADN_456.pdf. The date for period variables prefers the authorisation
            // date over the emission date, through ObterDataDoDocumentoFiscal.
            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioDanfeNfse,
                DataDoDocumentoFiscal = ObterDataDoDocumentoFiscal(documentoNfse),
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeDanfeNfse,
                Extensao = ExtensaoDoDanfe,
                DocumentoFiscal = documentoNfse,
                NomesFixos = new List<string>
                {
                    $"NFSE_{documentoNfse.SerialNfSe}{ExtensaoDoDanfe}",
                    $"NFSE_ADN_{documentoNfse.SerialNfSe}{ExtensaoDoDanfe}"
                }
            };
            var caminhoDoArquivo = LocalizarArquivoFiscal(busca);
            if (!string.IsNullOrWhiteSpace(caminhoDoArquivo))
            {
                LogDeErroServico?.Invoke(mensagemLog, null);
                return caminhoDoArquivo;
            }

            if (!string.IsNullOrEmpty(documentoOuParcela.QueryNfse)) return string.Empty;
            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de Danfe da NFS-e [{busca.DescricaoDosNomesProcurados}] no diretório [{empresaLocal.DiretorioDanfeNfse}]", null);
            return string.Empty;
        }

        private string ObterNomeDoDanfeParaNfeTerceiro(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // The path stays empty when no switch case runs. File.Exists("") is false, so that
            // case ends in the not-found branch below.
            var caminhoDoArquivo = string.Empty;

            var usaSoftwareTerceiroNfe = new List<TipoSoftwareTerceiroNfeEnum>
            {
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1
            };

            // Only UsarNfeTerceiro with one of the three listed back ends continues.
            // ObterNomeDoDanfe reaches this method only when UsarNfeTerceiro is true.
            if (empresaLocal.UsarNfeTerceiro && !usaSoftwareTerceiroNfe.Contains(empresaLocal.SoftwareTerceiroNfeEnum))
                return caminhoDoArquivo;

            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                {
                    var idDoDocumento = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
                    // The T1 NF-e record supplies both the status, which must be in
                    // StatusNfeTerceiroT1Autorizada, and the access key used in the name
                    // NFe{Chave}.pdf under DiretorioDanfe, with the directory dated by
                    // DataEmissao.
                    var notaFiscalTercoiroT1 = _todasAsNfesSkil.ObterPor(empresaLocal, idDoDocumento);
                    if (notaFiscalTercoiroT1 == null || !StatusNfeTerceiroT1Autorizada.Contains(notaFiscalTercoiroT1.StatusNota))
                    {

                        LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento [DocEntry: {documentoOuParcela.DocumentoId}, " +
                                                 $"DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], do parceiro" +
                                                 $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] para procura do DANFE\n" +
                                                 $"Aguardando chave de acesso válida com status Autorizada ", null);
                        return string.Empty;
                    }

                    caminhoDoArquivo = LocalizarArquivoFiscal(new BuscaDeArquivoFiscal
                    {
                        Diretorio = empresaLocal.DiretorioDanfe,
                        DataDoDocumentoFiscal = notaFiscalTercoiroT1.DataEmissao,
                        UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                        PadraoDeNome = empresaLocal.PadraoDeNomeDanfeNfe,
                        Extensao = ExtensaoDoDanfe,
                        DocumentoFiscal = notaFiscalTercoiroT1,
                        NomesFixos = new List<string>
                        {
                            $"NFe{notaFiscalTercoiroT1.Chave}{ExtensaoDoDanfe}"
                        }
                    });

                    break;
                }
                // Both ObtaVan variants read the same ObtaVan NF-e store and accept the same
                // status list.
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                {
                    var idDoDocumento = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
                    // The record gives the status and the Chave for the name {Chave}.pdf. The
                    // directory is CaminhoPdf, taken as stored, because ResolverVariaveisDePeriodo
                    // is false and no date is set.
                    var notaFiscalTercoiroObtaVan = _todasAsNfeObtaVan.ObterPor(empresaLocal, idDoDocumento);

                    if (notaFiscalTercoiroObtaVan == null || !StatusNfeTerceiroObtaVanNfeAutorizada.Contains(notaFiscalTercoiroObtaVan.StatusNota))
                    {
                        LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento [DocEntry: {documentoOuParcela.DocumentoId}, " +
                                                 $"DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], do parceiro" +
                                                 $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] para procura do DANFE\n" +
                                                 $"Aguardando chave de acesso válida com status Autorizada ", null);
                        return string.Empty;
                    }

                    // For ObtaVan the directory is the PDF path stored on the note itself, not a
                    // company setting.
                    caminhoDoArquivo = LocalizarArquivoFiscal(new BuscaDeArquivoFiscal
                    {
                        Diretorio = notaFiscalTercoiroObtaVan.CaminhoPdf,
                        ResolverVariaveisDePeriodo = false,
                        UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                        PadraoDeNome = empresaLocal.PadraoDeNomeDanfeNfe,
                        Extensao = ExtensaoDoDanfe,
                        DocumentoFiscal = notaFiscalTercoiroObtaVan,
                        NomesFixos = new List<string>
                        {
                            $"{notaFiscalTercoiroObtaVan.Chave}{ExtensaoDoDanfe}"
                        }
                    });

                    break;
                }
            }

            // Existence is checked again here, so a path returned by the pattern search must also
            // exist on disk. An empty path fails this check.
            if (File.Exists(caminhoDoArquivo))
            {
                LogDeErroServico?.Invoke($"Arquivo de DANFE para o documento [DocEntry:{documentoOuParcela.DocumentoId}] do parceiro " + $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] localizado", null);
                return caminhoDoArquivo;
            }

            if (!string.IsNullOrEmpty(documentoOuParcela.QueryNfse)) return string.Empty;
            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo [{caminhoDoArquivo}] de Danfe no diretório especificado", null);
            return string.Empty;
        }

        private string ObterNomeDoDanfeParaNfe(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // The invoice-process record must exist and have a Status in StatusNfeNfseAutorizada.
            // Its ChaveNfe and DataDeAutorizacao drive the search.
            var invoiceProcesso = _todasAsInvoiceProcesso.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);

            if (invoiceProcesso == null || !StatusNfeNfseAutorizada.Contains(invoiceProcesso.Status))
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento [DocEntry: {documentoOuParcela.DocumentoId}, " +
                                         $"DocType: {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], do parceiro" +
                                         $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] para procura do DANFE" +
                                         $"\nAguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            // The directory's period variables use the authorisation date, not the emission date.
            // For example, ChaveNfe K gives the fixed candidate K.pdf in DiretorioDanfe.
            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioDanfe,
                DataDoDocumentoFiscal = invoiceProcesso.DataDeAutorizacao,
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeDanfeNfe,
                Extensao = ExtensaoDoDanfe,
                DocumentoFiscal = invoiceProcesso,
                NomesFixos = new List<string>
                {
                    $"{invoiceProcesso.ChaveNfe}{ExtensaoDoDanfe}"
                }
            };
            var caminhoDoArquivo = LocalizarArquivoFiscal(busca);
            if (!string.IsNullOrWhiteSpace(caminhoDoArquivo))
            {
                LogDeErroServico?.Invoke($"Arquivo de DANFE para o documento [DocEntry:{documentoOuParcela.DocumentoId}] do parceiro " + $"[{documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}] localizado", null);
                return caminhoDoArquivo;
            }

            if (!string.IsNullOrEmpty(documentoOuParcela.QueryNfse)) return string.Empty;
            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de Danfe da NF-e [{busca.DescricaoDosNomesProcurados}] no diretório [{empresaLocal.DiretorioDanfe}]", null);
            return string.Empty;
        }

        private string ObterDanfeParaModelo21OuModelo22(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Only the directory of the document's own model is required, so a missing model 22
            // directory does not block a model 21 lookup. Whitespace-only directories count as
            // missing because of the Trim.
            if (string.IsNullOrEmpty(empresaLocal.DiretorioNfModel21?.Trim()) && ModeloNf21.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
            {
                LogDeErroServico?.Invoke("Nos parametros da empresa não esta configurado o diretório para o PDF do documento de Modelo 21 ", null);
                return string.Empty;
            }

            if (string.IsNullOrEmpty(empresaLocal.DiretorioNfModel22?.Trim()) && ModeloNf22.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
            {
                LogDeErroServico?.Invoke("Nos parâmetros da empresa não esta configurado o diretório para o PDF do documento de Modelo 22 ", null);
                return string.Empty;
            }

            // For example, CodigoDaFilial 2, SerialDaNota 100 and SerieStr "A" give
            // Nota_Nr2_100_A.pdf. With CodigoDaFilial 0 or less the branch is dropped and the name
            // is Nota_Nr100_A.pdf. No pattern search or period variables apply here.
            var nomesDespesaExterior = empresaLocal.CodigoDaFilial > 0 ? $"Nota_Nr{empresaLocal.CodigoDaFilial}_{documentoOuParcela.SerialDaNota}_{documentoOuParcela.SerieStr}.pdf" : "Nota_Nr" + documentoOuParcela.SerialDaNota + "_" + documentoOuParcela.SerieStr + ExtensaoDoDanfe;
            // The directory used cannot be null here, because the checks above returned for an
            // empty directory of the matching model.
            var caminhoDoArquivo = ModeloNf21.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) ? Path.Combine(empresaLocal.DiretorioNfModel21 ?? "", nomesDespesaExterior) : Path.Combine(empresaLocal.DiretorioNfModel22 ?? "", nomesDespesaExterior);
            // A missing file returns empty without a log, unlike the other DANFE lookups.
            if (!File.Exists(caminhoDoArquivo))
                return string.Empty;

            LogDeErroServico?.Invoke($"Arquivo de DANFE para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
            return caminhoDoArquivo;
        }

        /// <summary>
        /// Prefers DataDeAutorizacao and falls back to DataDeEmissao. When both are null,
        /// LocalizarArquivoFiscal may fail to resolve the directory and then logs that the document
        /// has no date.
        /// </summary>
        private static DateTime? ObterDataDoDocumentoFiscal(TaxOneDocumento documentoNfse)
        {
            return documentoNfse.DataDeAutorizacao ?? documentoNfse.DataDeEmissao;
        }

        /// <summary>
        /// Returns an existing full path or empty. The order is fixed: check that a directory is
        /// configured, resolve it, try the configured name pattern, then try the fixed names.
        /// </summary>
        private string LocalizarArquivoFiscal(BuscaDeArquivoFiscal busca)
        {
            // Verifica se foi configurado um diretório para a busca do arquivo fiscal
            if (string.IsNullOrWhiteSpace(busca.Diretorio))
            {
                LogDeErroServico?.Invoke("Nos parâmetros da empresa não está configurado o diretório para a busca do arquivo fiscal", null);
                return string.Empty;
            }

            // When ResolverVariaveisDePeriodo is false, the directory is used exactly as given
            // with no period variables. The ObtaVan NF-e search relies on this, because its
            // directory comes from the note's own CaminhoPdf.
            var diretorio = busca.ResolverVariaveisDePeriodo
                ? _servicoDeLocalizacaoDeArquivoFiscal.ResolverDiretorio(busca.Diretorio, busca.DataDoDocumentoFiscal)
                : busca.Diretorio;

            // Verifica se foi possível resolver as variáveis de período do diretório
            if (string.IsNullOrWhiteSpace(diretorio))
            {
                LogDeErroServico?.Invoke($"Não foi possível resolver as variáveis de período do diretório [{busca.Diretorio}]" +
                                         $" por que o documento fiscal não possui data de emissão/autorização", null);
                return string.Empty;
            }


            // The pattern result is kept only when it is non-blank. Otherwise the fixed names are
            // tried in the same resolved directory, so a company with no pattern still finds files
            // named by the fixed convention.
            return LocalizarPorPadraoConfigurado(busca, diretorio) is var caminhoDoArquivoPorPadrao && !string.IsNullOrWhiteSpace(caminhoDoArquivoPorPadrao)
                ? caminhoDoArquivoPorPadrao
                : LocalizarPorNomeFixo(busca, diretorio);
        }

        private string LocalizarPorPadraoConfigurado(BuscaDeArquivoFiscal busca, string diretorioResolvido)
        {
            // The pattern is used only when the company enables UsarPadraoDeNome and the specific
            // pattern is non-blank. Otherwise an empty result sends the search to the fixed names.
            if (!busca.UsarPadraoDeNome || string.IsNullOrWhiteSpace(busca.PadraoDeNome)) return string.Empty;

            return _servicoDeLocalizacaoDeArquivoFiscal.LocalizarPorPadrao(diretorioResolvido, busca.PadraoDeNome, busca.Extensao, busca.DocumentoFiscal);
        }

        /// <summary>
        /// Blank names are skipped and duplicate full paths are collapsed by Distinct. The first
        /// candidate that exists on disk wins, in list order. For example, LoteId and SerialNfSe
        /// both 77 give one path, nfse-77.xml, which is checked once. When no candidate exists, the
        /// result is empty.
        /// </summary>
        private static string LocalizarPorNomeFixo(BuscaDeArquivoFiscal busca, string diretorioResolvido)
        {
            return busca.NomesFixos
                .Where(nome => !string.IsNullOrWhiteSpace(nome))
                .Select(nome => Path.Combine(diretorioResolvido, nome))
                .Distinct()
                .FirstOrDefault(File.Exists) ?? string.Empty;
        }

        /// <summary>
        /// Returns false, and logs when a delegate is set, for a missing model, a model outside
        /// both the NF-e and NFS-e lists, or an NF-e model whose company has neither UsaTaxNfe nor
        /// a listed third-party back end enabled.
        /// </summary>
        private bool ValidoParaDanfeEXml(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Trim is applied only for this emptiness test. The list lookups below use the
            // untrimmed upper-cased value.
            if (string.IsNullOrEmpty(documentoOuParcela.ModeloDaNota?.Trim()))
            {
                LogDeErroServico?.Invoke($"Documento [{documentoOuParcela.DocumentoId}{documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}] sem Modelo, impossibilitando verficar se gera DANFE / NFSE", null);
                return false;
            }

            if (!ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) && !ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
            {
                LogDeErroServico?.Invoke("Modelo de documento não gera DANFE / NFSE", null);
                return false;
            }

            var usaSoftwareTerceiroNfe = new List<TipoSoftwareTerceiroNfeEnum>
            {
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1
            };
            // The order of the cases matters: the guarded case true must come before the plain
            // case true, or an NF-e document would be accepted without the company check.
            switch (ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
            {
                // UsaTaxNfse alone does not qualify an NF-e document. It needs UsaTaxNfe, or
                // UsarNfeTerceiro with one of the three listed back ends.
                case true when !empresaLocal.UsaTaxNfe && (!empresaLocal.UsarNfeTerceiro || !usaSoftwareTerceiroNfe.Contains(empresaLocal.SoftwareTerceiroNfeEnum)):
                    LogDeErroServico?.Invoke("Nos parâmetros da empresa não esta habilitada a opção Usa TaxPlus NFE / NFE Terceiro - ObtaVan NFE", null);
                    return false;
                case true:
                    return true;
                // Reached only for NFS-e models, because the earlier check has already returned
                // false for any model outside both lists.
                default:
                {
                    var usaTaxNfse = !(empresaLocal.UsaTaxNfe || empresaLocal.UsarNfeTerceiro) || empresaLocal.UsarNfeTerceiro && usaSoftwareTerceiroNfe.Contains(empresaLocal.SoftwareTerceiroNfeEnum);
                    var modeloEhNfse = ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper());
                    var usaTaxPlus = usaTaxNfse || modeloEhNfse;
                    if (usaTaxPlus)
                        return true;

                    LogDeErroServico?.Invoke("Nos parâmetros da empresa não esta habilitada a opção Usa TaxPlus NFS-E", null);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the path of the authorised XML, or empty. A SequenciaId of zero or less returns
        /// at once with no log. There is no model 21/22 branch, so those models end at
        /// ValidoParaDanfeEXml.
        /// </summary>
        public string ObterNomeDoXml(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            if (documentoOuParcela.SequenciaId <= 0)
            {
                return string.Empty;
            }

            var empresaLocalParaAsNotasFiscais = empresaLocal;
            // The branch switch follows the same rule as in ObterNomeDoDanfe: a positive FilialId
            // that differs from the caller's CodigoDaFilial loads that branch's company.
            if (empresaLocal.CodigoDaFilial != documentoOuParcela.FilialId && documentoOuParcela.FilialId > 0)
            {
                empresaLocalParaAsNotasFiscais = _servicoDeEmpresaLocal.ObterEmpresaOuExcessao(empresaLocal.BancoDeDados, documentoOuParcela.FilialId);
            }

            // For the XML gate, ObtaVanNFeNfse, T1 and ObtaVanNFe count as a third-party back end
            // when both Tax options are off.
            var tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa = new List<TipoSoftwareTerceiroNfeEnum> { TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse, TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1, TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe };
            if (!empresaLocalParaAsNotasFiscais.UsaTaxNfe && !empresaLocalParaAsNotasFiscais.UsaTaxNfse && (!empresaLocalParaAsNotasFiscais.UsarNfeTerceiro || !tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa.Contains(empresaLocalParaAsNotasFiscais.SoftwareTerceiroNfeEnum)))
            {
                LogDeErroServico?.Invoke("Nos parametros da empresa não esta habilitada a opção Usa TaxPlus NFE / Usa TaxPlus NFS-E  / NFE Terceiro ObtaVanNFe / NFE Terceiro T1", null);
                return string.Empty;
            }

            if (!ValidoParaDanfeEXml(empresaLocalParaAsNotasFiscais, documentoOuParcela)) return string.Empty;

            // NF-e models go to the invoice-process XML, or to the third-party XML when
            // UsarNfeTerceiro is on. Every other model reaching here is NFS-e.
            return ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) ? !empresaLocalParaAsNotasFiscais.UsarNfeTerceiro ? ObterNomeDoXmlParaNfe(empresaLocalParaAsNotasFiscais, documentoOuParcela) : ObterNomeDoXmlParaNfeTerceiro(empresaLocalParaAsNotasFiscais, documentoOuParcela) : ObterNomeDoXmlParaNfse(empresaLocalParaAsNotasFiscais, documentoOuParcela);
        }

        /// <summary>
        /// Prints one DANFE per document, in list order, skipping documents that fail validation or
        /// have no file. Each printed document is marked as printed in the SAP documents store.
        /// </summary>
        public void ImprimirDanfe(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentos, Action<string, object> logDeErroServico = null, ParametroCobranca parametroCobranca = null, Action<int, string> progressoArgs = null)
        {
            var indice = 0;
            // Replaces any earlier delegate for the whole instance, including later XML and DANFE
            // lookups. Passing null silences logging and makes print errors propagate.
            LogDeErroServico = logDeErroServico;
            // A single parameter object is reused for every document. ImpressaoIndividual is set
            // once, and the printer, file list and copy count are overwritten on each pass.
            var impressaoParametro = new ImpressaoParametro { ImpressaoIndividual = _configuracaoGeral.UsarProcessadorAlternativoImpressaoBoleto };
            foreach (var documento in documentos)
            {
                var procurandoDanfe = $"[TortaRia] Realizando impressão do DANFE para o documento [{documento.DocumentoId}]";
                // Progress is reported before any check, using the position in the input list. For
                // example, three documents where the second is skipped report 0, 1 and 2.
                progressoArgs?.Invoke(indice, procurandoDanfe);
                LogDeErroServico?.Invoke(procurandoDanfe, null);

                // Validation uses the caller's company, before ObterNomeDoDanfe switches to the
                // document's branch. Model 21 and 22 documents fail here because their codes are
                // in neither list.
                if (!ValidoParaDanfeEXml(empresaLocal, documento))
                {
                    indice++;
                    continue;
                }

                var nome = ObterNomeDoDanfe(empresaLocal, documento);
                if (string.IsNullOrEmpty(nome))
                {
                    var msg = $"Erro: O DANFE do documento [ DocType: {documento.TipoDeDocumentoEnum.GetDescription()}, DocEntry: {documento.DocumentoId}, Empresa: {empresaLocal.NomeDaEmpresa} não encontrado para impressão!]";
                    LogDeErroServico?.Invoke(msg, null);
                    indice++;
                    continue;
                }

                try
                {
                    // A non-empty ImpressoraDeBoleto on the billing parameter takes precedence
                    // over the company printer. With no parameter, the company printer is used.
                    var impressora = string.IsNullOrEmpty(parametroCobranca?.ImpressoraDeBoleto) ? empresaLocal.Impressora : parametroCobranca?.ImpressoraDeBoleto;
                    if (string.IsNullOrEmpty(impressora))
                    {
                        // Thrown inside the try block, so it is handled like a print failure: it
                        // is logged and the loop moves on, or it is rethrown when no delegate is
                        // set.
                        throw new Exception($"Não existe impressora configurada na empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}] para a impressão do DANFE [{nome}] para o Documento de DocEntry [{documento.DocumentoId}] ");
                    }

                    impressaoParametro.Impressora = impressora;
                    impressaoParametro.NomesDosDanfes = new List<string> { nome };
                    // Defaults to one copy when parametroCobranca is null.
                    impressaoParametro.NumeroCopiaDanfe = parametroCobranca?.NumeroCopiaDanfe ?? 1;
                    _todasAsImpressaoBoletoOuDanfe.Imprimir(impressaoParametro);
                    // Runs only after Imprimir returns normally, so a failed print never marks the
                    // document as printed.
                    _todosOsDocumentosDoSap.AtualizarComoDanfeImpresso(empresaLocal, new IdDoDocumento { DocumentoId = documento.DocumentoId, TipoDoDocumento = (int)documento.TipoDeDocumentoEnum });
                }
                catch (Exception ex)
                {
                    var usoFuturo = $"Houve erro [{ex.Message}] ao tentar imprimir o DANFE [{nome}] para o Documento de DocEntry [{documento.DocumentoId}] na empresa [{empresaLocal.NomeDaEmpresa}]";
                    LogDeErroServico?.Invoke(usoFuturo, ex);
                    // Without a delegate, the first failure aborts the loop and later documents
                    // are not printed. With a delegate, each failure is logged and the loop
                    // continues.
                    if (LogDeErroServico is null)
                    {
                        throw;
                    }
                }
                finally
                {
                    indice++;
                }
            }
        }

        /// <summary>
        /// Returns the documents allowed to print. Models outside the NF-e and NFS-e lists are kept
        /// first, then the authorised NF-e and NFS-e documents. Empty input returns a new empty
        /// list. A company with no Tax or third-party option gets back the same list instance,
        /// unfiltered.
        /// </summary>
        public List<DocumentoImpressao> ObterPorAutorizacao(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao)
        {
            var documentosImpressaoMarketing = new List<DocumentoImpressao>();

            if (!documentosImpressao.Any()) return documentosImpressaoMarketing;

            if (!empresaLocal.UsaTaxNfe && !empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro)
                return documentosImpressao;


            // Null model codes and models such as 21 or 22 fall here and are kept without any
            // status check.
            var outrosDocumentosImpressao = documentosImpressao.Where(m => !ModelosNfe.Contains(m.ModeloCodigo?.ToUpper()) && !ModelosNfse.Contains(m.ModeloCodigo?.ToUpper())).ToList();
            documentosImpressaoMarketing.AddRange(outrosDocumentosImpressao);
            // The third-party path runs only when both Tax flags are off. A company with a Tax
            // flag and UsarNfeTerceiro both on is filtered by the Tax stores.
            if (empresaLocal.UsaTaxNfe || empresaLocal.UsaTaxNfse)
            {
                // ObterNfeAutorizadas returns every NF-e document unfiltered when UsaTaxNfe is
                // off, so a company with only UsaTaxNfse gets all of its NF-e documents back.
                var nfesAutorizadas = ObterNfeAutorizadas(empresaLocal, documentosImpressao);
                if (nfesAutorizadas.Any())
                {
                    documentosImpressaoMarketing.AddRange(nfesAutorizadas);
                }

                var nfsesAutorizadas = ObterNfseAutorizadas(empresaLocal, documentosImpressao);
                if (nfsesAutorizadas.Any())
                {
                    documentosImpressaoMarketing.AddRange(nfsesAutorizadas);
                }
            }
            else
            {
                var autorizacaoNfeOuNfseTerceiro = ObterAutorizacaoNfeOuNfseTerceiro(empresaLocal, documentosImpressao);
                if (autorizacaoNfeOuNfseTerceiro.Any())
                {
                    documentosImpressaoMarketing.AddRange(autorizacaoNfeOuNfseTerceiro);
                }
            }

            return documentosImpressaoMarketing;
        }

        /// <summary>
        /// Each branch queries the store in one batch, keeps records whose string status is in the
        /// matching list, and then keeps input documents whose DocumentoId matches and whose
        /// TipoDoObjetoDoSap.ToString() equals the record's DocumentoTipo string.
        /// </summary>
        private List<DocumentoImpressao> ObterAutorizacaoNfeOuNfseTerceiro(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao)
        {
            var documentosImpressaoMarketing = new List<DocumentoImpressao>();

            if (!empresaLocal.UsarNfeTerceiro) return documentosImpressaoMarketing;

            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                {
                    // T1 NFS-e records are checked against "10001" from the T1 NFS-e store, and T1
                    // NF-e records against "3" from the T1 NF-e store. Both results are appended,
                    // NFS-e first.
                    var nfsesParaPrsquisa = documentosImpressao.Where(x => ModelosNfse.Contains(x.ModeloCodigo?.ToUpper())).ToList();
                    if (nfsesParaPrsquisa.Any())
                    {
                        var docsEntryParaPesquisa = nfsesParaPrsquisa.Select(d => new IdDoDocumento { TipoDoDocumento = d.DocumentoTipo, DocumentoId = d.DocumentoId }).ToList();
                        var nfsesTerceiroT1 = _todasAsNfsesSkil.ObterPor(empresaLocal, docsEntryParaPesquisa).Where(x => StatusNfseTerceiroT1Autorizada.Contains(x.StatusNota)).ToList();
                        // The match runs over the full input list, not only the NFS-e subset.
                        var documentosImpressaoNfse = documentosImpressao.Where(d => nfsesTerceiroT1.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();
                        documentosImpressaoMarketing.AddRange(documentosImpressaoNfse);
                    }

                    var nfesParaPrsquisa = documentosImpressao.Where(x => ModelosNfe.Contains(x.ModeloCodigo?.ToUpper())).ToList();
                    if (!nfesParaPrsquisa.Any()) return documentosImpressaoMarketing;
                    var docsEntryParaPesquisaNfeT1 = nfesParaPrsquisa.Select(d => new IdDoDocumento { TipoDoDocumento = d.DocumentoTipo, DocumentoId = d.DocumentoId }).ToList();
                    if (!docsEntryParaPesquisaNfeT1.Any()) return documentosImpressaoMarketing;
                    var nfesTerceiroT1 = _todasAsNfesSkil.ObterPor(empresaLocal, docsEntryParaPesquisaNfeT1).Where(x => StatusNfeTerceiroT1Autorizada.Contains(x.StatusNota)).ToList();

                    var documentosImpressaoNfeT1 = documentosImpressao.Where(d => nfesTerceiroT1.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();
                    documentosImpressaoMarketing.AddRange(documentosImpressaoNfeT1);

                    return documentosImpressaoMarketing;
                }
                // NFS-e documents are checked in the ObtaVan NFS-e store and NF-e documents in the
                // ObtaVan NF-e store, both against status "2".
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                {
                    var nfsesParaPrsquisa = documentosImpressao.Where(x => ModelosNfse.Contains(x.ModeloCodigo?.ToUpper())).ToList();
                    var nfesParaPrsquisa = documentosImpressao.Where(x => ModelosNfe.Contains(x.ModeloCodigo?.ToUpper())).ToList();

                    if (nfsesParaPrsquisa.Any())
                    {
                        var docsEntryParaPesquisa = nfsesParaPrsquisa.Select(d => new IdDoDocumento { TipoDoDocumento = d.DocumentoTipo, DocumentoId = d.DocumentoId }).ToList();
                        var nfseTerceirosObtaVan = _todasAsNfseObtaVan.ObterPor(empresaLocal, docsEntryParaPesquisa).Where(x => StatusNfeTerceiroObtaVanNfseAutorizada.Contains(x.StatusNota)).ToList();
                        var documentosImpressaoNfse = documentosImpressao.Where(d => nfseTerceirosObtaVan.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();
                        documentosImpressaoMarketing.AddRange(documentosImpressaoNfse);
                    }

                    if (!nfesParaPrsquisa.Any()) return documentosImpressaoMarketing;
                    var docsEntryParaPesquisaNfeT1 = nfesParaPrsquisa.Select(d => new IdDoDocumento { TipoDoDocumento = d.DocumentoTipo, DocumentoId = d.DocumentoId }).ToList();
                    if (!docsEntryParaPesquisaNfeT1.Any()) return documentosImpressaoMarketing;
                    var nfeTerceirosObtaVan = _todasAsNfeObtaVan.ObterPor(empresaLocal, docsEntryParaPesquisaNfeT1).Where(x => StatusNfeTerceiroObtaVanNfeAutorizada.Contains(x.StatusNota)).ToList();

                    var documentosImpressaoNfeT1 = documentosImpressao.Where(d => nfeTerceirosObtaVan.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();
                    documentosImpressaoMarketing.AddRange(documentosImpressaoNfeT1);

                    return documentosImpressaoMarketing;
                }
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                {
                    // With ObtaVanNFe, NFS-e documents are passed through without any status check.
                    // Only NF-e documents are checked against ObtaVan.
                    var nfesParaPrsquisa = documentosImpressao.Where(x => ModelosNfse.Contains(x.ModeloCodigo?.ToUpper())).ToList();
                    // These are the NFS-e documents, passed through unchecked, despite the
                    // variable name.
                    documentosImpressaoMarketing.AddRange(nfesParaPrsquisa);

                    var nfsesParaPrsquisa = documentosImpressao.Where(x => ModelosNfe.Contains(x.ModeloCodigo?.ToUpper())).ToList();

                    if (!nfsesParaPrsquisa.Any()) return documentosImpressaoMarketing;
                    var docsEntryParaPesquisa = nfsesParaPrsquisa.Select(d => new IdDoDocumento { TipoDoDocumento = d.DocumentoTipo, DocumentoId = d.DocumentoId }).ToList();
                    // This query covers the NF-e documents, against the ObtaVan NF-e store.
                    var nfeTerceirosObtaVan = _todasAsNfeObtaVan.ObterPor(empresaLocal, docsEntryParaPesquisa).Where(x => StatusNfeTerceiroObtaVanNfeAutorizada.Contains(x.StatusNota)).ToList();
                    var documentosImpressaoNfse = documentosImpressao.Where(d => nfeTerceirosObtaVan.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();
                    documentosImpressaoMarketing.AddRange(documentosImpressaoNfse);

                    return documentosImpressaoMarketing;
                }
                // Any other back end authorises no NF-e or NFS-e documents, so only the documents
                // of other models from the caller survive.
                default:
                    return documentosImpressaoMarketing;
            }
        }

        /// <summary>
        /// Returns the authorised NFS-e documents and sets NumeroNfse on them, which changes the
        /// caller's objects. Documents with a negative SequenciaId are dropped, while zero is kept.
        /// </summary>
        private List<DocumentoImpressao> ObterNfseAutorizadas(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao)
        {
            var documentosImpressaoMarketing = new List<DocumentoImpressao>();
            var documentosImpressaoNfse = documentosImpressao.Where(m => m.SequenciaId >= 0 && ModelosNfse.Contains(m.ModeloCodigo?.ToUpper())).ToList();

            // Neither flag set means no check: every NFS-e document is returned without a number.
            if (!empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro) return documentosImpressaoNfse.ToList();

            if (!documentosImpressaoNfse.Any()) return documentosImpressaoNfse.ToList();

            var docsEntryParaPesquisa = documentosImpressaoNfse.Select(d => new IdDoDocumento { DocumentoId = d.DocumentoId, TipoDoDocumento = d.DocumentoTipo }).ToList();
            // A third-party back end not handled by this switch falls through to the Tax One query
            // below.
            if (empresaLocal.UsarNfeTerceiro)
            {
                switch (empresaLocal.SoftwareTerceiroNfeEnum)
                {
                    // ObtaVanNFe has no NFS-e records, so its NFS-e documents pass unchecked and
                    // without a number.
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                        return documentosImpressaoNfse.ToList();
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    {
                        // Only T1 records with status "10001" are kept. Each matching document
                        // then takes its NumeroNfse from the first record with the same id and
                        // type string.
                        var nfsesAutorizadasTerceiro = _todasAsNfsesSkil.ObterPor(empresaLocal, docsEntryParaPesquisa)
                            .Where(x => StatusNfseTerceiroT1Autorizada.Contains(x.StatusNota)).ToList();

                        if (!nfsesAutorizadasTerceiro.Any())
                            return documentosImpressaoMarketing;

                        var documentosAutorizados = documentosImpressaoNfse
                            .Where(d => nfsesAutorizadasTerceiro.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();

                        if (!documentosAutorizados.Any())
                            return documentosImpressaoMarketing;

                        foreach (var documentoAutorizado in documentosAutorizados)
                        {
                            var nfseAutorizada = nfsesAutorizadasTerceiro.FirstOrDefault(x => x.DocumentoId == documentoAutorizado.DocumentoId && x.DocumentoTipo == documentoAutorizado.TipoDoObjetoDoSap.ToString() && StatusNfseTerceiroT1Autorizada.Contains(x.StatusNota));
                            // Sets the number on the input object itself, so the caller's list
                            // sees the change.
                            documentoAutorizado.NumeroNfse = nfseAutorizada?.NumeroNfse;
                            documentosImpressaoMarketing.Add(documentoAutorizado);
                        }

                        return documentosImpressaoMarketing;
                    }
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    {
                        var nfsesAutorizadasTerceiro = _todasAsNfseObtaVan.ObterPor(empresaLocal, docsEntryParaPesquisa)
                            .Where(x => StatusNfeTerceiroObtaVanNfseAutorizada.Contains(x.StatusNota)).ToList();

                        if (!nfsesAutorizadasTerceiro.Any())
                            return documentosImpressaoMarketing;

                        var documentosAutorizados = documentosImpressaoNfse
                            .Where(d => nfsesAutorizadasTerceiro.Exists(x => x.DocumentoId == d.DocumentoId && x.DocumentoTipo == d.TipoDoObjetoDoSap.ToString())).ToList();

                        if (!documentosAutorizados.Any())
                            return documentosImpressaoMarketing;

                        foreach (var documentoAutorizado in documentosAutorizados)
                        {
                            // The status filter is repeated and a missing match is skipped. The
                            // document is added only with a record in hand.
                            var nfseAutorizada = nfsesAutorizadasTerceiro.FirstOrDefault(x => x.DocumentoId == documentoAutorizado.DocumentoId && x.DocumentoTipo == documentoAutorizado.TipoDoObjetoDoSap.ToString() && StatusNfeTerceiroObtaVanNfseAutorizada.Contains(x.StatusNota));

                            if (nfseAutorizada is null)
                                continue;

                            documentoAutorizado.NumeroNfse = nfseAutorizada?.NumeroNfse;
                            documentosImpressaoMarketing.Add(documentoAutorizado);
                        }

                        return documentosImpressaoMarketing;
                    }
                }
            }

            // Results from ObterPorAutorizacao are used as returned, with no status filter here.
            // Matching compares TipoDocumento with TipoDoObjetoDoSap directly, not as strings.
            var nfsesAutorizadas = _todosOsTaxOneDocumento.ObterPorAutorizacao(empresaLocal, docsEntryParaPesquisa);

            if (!nfsesAutorizadas.Any()) return documentosImpressaoMarketing;

            var nfses = documentosImpressaoNfse.Where(d => nfsesAutorizadas.Exists(x => x.DocumentoId == d.DocumentoId && x.TipoDocumento == d.TipoDoObjetoDoSap)).ToList();

            if (!nfses.Any()) return documentosImpressaoMarketing;
            foreach (var documentoAutorizado in nfses)
            {
                var autorizado = nfsesAutorizadas.FirstOrDefault(x =>
                    x.DocumentoId == documentoAutorizado.DocumentoId && x.TipoDocumento ==
                    documentoAutorizado.TipoDoObjetoDoSap);
                // For Tax One, the number shown is the record's SerialNfSe.
                documentoAutorizado.NumeroNfse = autorizado?.SerialNfSe;
                documentosImpressaoMarketing.Add(documentoAutorizado);
            }

            return documentosImpressaoMarketing;
        }

        /// <summary>
        /// Returns only authorised NF-e documents and sets no number on them. When UsaTaxNfe is
        /// off, every NF-e document with a non-negative SequenciaId is returned unchecked.
        /// </summary>
        private List<DocumentoImpressao> ObterNfeAutorizadas(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao)
        {
            var documentosImpressaoMarketing = new List<DocumentoImpressao>();
            var documentosImpressaoNfe = documentosImpressao.Where(m => m.SequenciaId >= 0 && ModelosNfe.Contains(m.ModeloCodigo?.ToUpper())).ToList();

            if (!empresaLocal.UsaTaxNfe) return documentosImpressaoNfe.ToList();

            if (!documentosImpressaoNfe.Any()) return documentosImpressaoNfe.ToList();

            var docsEntryParaPesquisa = documentosImpressaoNfe.Select(d => new IdDoDocumento { DocumentoId = d.DocumentoId, TipoDoDocumento = d.DocumentoTipo }).ToList();

            var nfesAutorizadas = _todasAsInvoiceProcesso.ObterPorAutorizacao(empresaLocal, docsEntryParaPesquisa);
            if (!nfesAutorizadas.Any()) return documentosImpressaoMarketing;
            var nfes = documentosImpressaoNfe.Where(d =>
                nfesAutorizadas.Exists(x => x.DocumentoId == d.DocumentoId && x.TipoDocumento == d.TipoDoObjetoDoSap)).ToList();
            if (nfes.Any()) documentosImpressaoMarketing.AddRange(nfes);

            return documentosImpressaoMarketing;
        }

        /// <summary>
        /// Returns a trimmed NFS-e identifier, or empty. Manual journal entries, standalone slips,
        /// non-NFS-e models and companies with neither flag get empty. T1 returns the record's
        /// Chave, ObtaVan returns its NumeroNfse, and Tax One returns the SerialNfSe of the first
        /// authorised record.
        /// </summary>
        public string ObterSerialNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            var tipoDeDocumentoParcelas = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso };
            if (!(empresaLocal.UsaTaxNfse || empresaLocal.UsarNfeTerceiro) || tipoDeDocumentoParcelas.Contains(documentoOuParcela.TipoDeDocumentoEnum)) return string.Empty;
            if (!ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper())) return string.Empty;

            if (empresaLocal.UsarNfeTerceiro)
            {
                switch (empresaLocal.SoftwareTerceiroNfeEnum)
                {
                    // ObtaVanNFe has no NFS-e records, so there is no number to return.
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                        return string.Empty;
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                        // The third-party branches read the record without checking its status,
                        // unlike the Tax One path below.
                        var idDoDocumentoNfseT1 = new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = documentoOuParcela.TipoDeDocumentoEnum.To<int>() };
                        var nfseT1 = _todasAsNfsesSkil.ObterPor(empresaLocal, idDoDocumentoNfseT1);
                        return nfseT1?.Chave?.Trim() ?? string.Empty;
                    case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                        var idDoDocumentoNfse = new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = documentoOuParcela.TipoDeDocumentoEnum.To<int>() };
                        var nfse = _todasAsNfseObtaVan.ObterPor(empresaLocal, idDoDocumentoNfse);
                        return nfse?.NumeroNfse?.Trim() ?? string.Empty;
                }
            }

            var docsEntryParaPesquisa = new List<IdDoDocumento> { new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = documentoOuParcela.TipoDeDocumentoEnum.To<int>() } };
            var nfsesAutorizadas = _todosOsTaxOneDocumento.ObterPorAutorizacao(empresaLocal, docsEntryParaPesquisa);
            if (!nfsesAutorizadas.Any()) return string.Empty;

            return nfsesAutorizadas.FirstOrDefault()?.SerialNfSe?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// Nothing is dropped, only reordered and enriched. Authorised NFS-e documents come first
        /// with NumeroNfse set, followed by every other input in its original order. For example,
        /// [NF-e A, authorised NFS-e B, unauthorised NFS-e C] gives [B, A, C].
        /// </summary>
        public List<DocumentoImpressao> ObterComSerialNfse(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao)
        {
            if (!empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro)
                return documentosImpressao;

            var documentosAutorizados = new List<DocumentoImpressao>();
            var nfseAutorizadas = ObterNfseAutorizadas(empresaLocal, documentosImpressao);
            documentosAutorizados.AddRange(nfseAutorizadas);

            // Identity is the pair (DocumentoTipo, DocumentoId), so an input whose pair matches an
            // authorised NFS-e is not added a second time.
            var nfseNaoAutorizadas = documentosImpressao.Where(x => !nfseAutorizadas.Exists(n => n.DocumentoTipo == x.DocumentoTipo && n.DocumentoId == x.DocumentoId));
            documentosAutorizados.AddRange(nfseNaoAutorizadas);

            return documentosAutorizados;
        }

        private string ObterNomeDoXmlParaNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            return !empresaLocal.UsarNfeTerceiro ? ObterNomeXmlParaNfse(empresaLocal, documentoOuParcela) : ObterNomeXmlParaNfseTerceiro(empresaLocal, documentoOuParcela);
        }

        /// <summary>
        /// T1 records come from the T1 NFS-e store. Any other back end except ObtaVanNFe reads from
        /// ObtaVan.
        /// </summary>
        private string ObterNomeXmlParaNfseTerceiro(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // The record type is shared, so the status and name logic below works for both stores.
            NfseTerceiro nfseTerceiro;
            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                    return string.Empty;
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    var idDoDocumentoNfseT1 = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
                    nfseTerceiro = _todasAsNfsesSkil.ObterPor(empresaLocal, idDoDocumentoNfseT1);
                    break;
                default:
                    var idDoDocumentoNfse = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
                    nfseTerceiro = _todasAsNfseObtaVan.ObterPor(empresaLocal, idDoDocumentoNfse);
                    break;
            }

            if (nfseTerceiro == null)
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento" + $" para procura do XML\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var statusNfse = nfseTerceiro.StatusNota;
            // Either the ObtaVan status "2" or the T1 status "10001" is accepted, whichever back
            // end produced the record.
            if (!StatusNfeTerceiroObtaVanNfseAutorizada.Contains(statusNfse) && !StatusNfseTerceiroT1Autorizada.Contains(statusNfse))
            {
                LogDeErroServico?.Invoke($"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}]" + $" por que não há uma chave de acesso válida com status Autorizada\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            // ObtaVan name: XML_NFSe_{number}_{CNPJ without symbols}.xml. T1 name: the key, the
            // emission date as yyyyMMdd and the emission time up to the first '.', with symbols
            // removed.
            var nomeArquivoXmlObtaVan = $"XML_NFSe_{nfseTerceiro?.NumeroNfse}_{nfseTerceiro?.EmpresaCnpj?.RemovaSimbolos()}{ExtensaoDoXml}";
            // T1 example: Chave K and HoraEmissao "10:15:30.123" give K_<DataEmissao as
            // yyyyMMdd>_<"10:15:30" after RemovaSimbolos>.xml. A null HoraEmissao leaves that
            // segment empty.
            var nomeArquivoXmlT1 = $"{nfseTerceiro?.Chave}_{nfseTerceiro?.DataEmissao:yyyyMMdd}_{nfseTerceiro?.HoraEmissao?.Split('.')[0]?.RemovaSimbolos()}{ExtensaoDoXml}";

            // Only one fixed name is tried, chosen by back end. The company's XML name pattern is
            // still tried first inside LocalizarArquivoFiscal.
            var nomeArquivoXml = empresaLocal.SoftwareTerceiroNfeEnum == TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1 ? nomeArquivoXmlT1 : nomeArquivoXmlObtaVan;
            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioXmlNfse,
                DataDoDocumentoFiscal = nfseTerceiro?.DataEmissao,
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeXmlNfse,
                Extensao = ExtensaoDoXml,
                DocumentoFiscal = nfseTerceiro,
                NomesFixos = new List<string> { nomeArquivoXml }
            };
            var caminhoDoArquivoXmlNfse = LocalizarArquivoFiscal(busca);

            if (!string.IsNullOrWhiteSpace(caminhoDoArquivoXmlNfse))
            {
                LogDeErroServico?.Invoke($"Arquivo de XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
                return caminhoDoArquivoXmlNfse;
            }

            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de XML [{busca.DescricaoDosNomesProcurados}] no diretório [{empresaLocal.DiretorioXmlNfse}]", null);
            return string.Empty;
        }

        private string ObterNomeXmlParaNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // The Tax One record must exist with an authorised StatusId. Its LoteId and SerialNfSe
            // provide the two fixed names.
            var documentoNfse = _todosOsTaxOneDocumento.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);
            if (documentoNfse == null || !StatusNfeNfseAutorizada.Contains(documentoNfse.StatusId))
            {
                LogDeErroServico?.Invoke($"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}] " + $"por que não há uma chave de acesso válida com status Autorizada\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            // Candidates are tried in order. For example, LoteId 77 and SerialNfSe 900 try
            // nfse-77.xml and then nfse-900.xml. A null serial gives nfse-.xml, which is still a
            // non-blank candidate.
            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioXmlNfse,
                DataDoDocumentoFiscal = ObterDataDoDocumentoFiscal(documentoNfse),
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeXmlNfse,
                Extensao = ExtensaoDoXml,
                DocumentoFiscal = documentoNfse,
                NomesFixos = new List<string>
                {
                    ObterNomeDeArquivoXmlDaNfse($"{documentoNfse.LoteId}"),
                    ObterNomeDeArquivoXmlDaNfse(documentoNfse.SerialNfSe ?? string.Empty)
                }
            };
            var caminhoDoArquivoXmlNfse = LocalizarArquivoFiscal(busca);
            if (!string.IsNullOrWhiteSpace(caminhoDoArquivoXmlNfse))
            {
                LogDeErroServico?.Invoke($"Arquivo de XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
                return caminhoDoArquivoXmlNfse;
            }

            LogDeErroServico?.Invoke($"Não foi possível localizar o XML do documento " +
                                     $"[DocEntry:{documentoOuParcela.DocumentoId}] [{busca.DescricaoDosNomesProcurados}] no diretório " +
                                     $"[{empresaLocal.DiretorioXmlNfse}].", null);
            return string.Empty;
        }

        /// <summary>
        /// Builds "nfse-" + identifier + ".xml", so identifier 12 gives nfse-12.xml. It is used by
        /// both the Tax One NFS-e and the invoice-process fallback names.
        /// </summary>
        private static string ObterNomeDeArquivoXmlDaNfse(string identificador)
        {
            return $"nfse-{identificador}{ExtensaoDoXml}";
        }

        /// <summary>
        /// Third-party NF-e XML: T1 searches a directory, while both ObtaVan variants write the XML
        /// stored on the record to a file.
        /// </summary>
        private string ObterNomeDoXmlParaNfeTerceiro(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            var tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa = new List<TipoSoftwareTerceiroNfeEnum>
            {
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse,
                TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1
            };
            // Reached from ObterNomeDoXml only with UsarNfeTerceiro on, so this returns empty for
            // any back end outside the three listed.
            if (empresaLocal.UsarNfeTerceiro && !tipoSoftwareTerceiroNfesParaValidacaoDaEmpresa.Contains(empresaLocal.SoftwareTerceiroNfeEnum)) return string.Empty;

            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    return ObterNomeXmlTerceiroT1(empresaLocal, documentoOuParcela);
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    return ObterNomeXmlObtaVanNfe(empresaLocal, documentoOuParcela);
            }

            return string.Empty;
        }

        private string ObterNomeXmlTerceiroT1(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            var idDoDocumento = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
            // The record must exist with status "3". Its Chave gives the fixed name NFe{Chave}.xml
            // in DiretorioXml, whose period variables are resolved from DataEmissao.
            var notaFiscalTercoiroT1 = _todasAsNfesSkil.ObterPor(empresaLocal, idDoDocumento);
            if (notaFiscalTercoiroT1 == null)
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento" + $" para procura do XML\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var statusNfeTerceiroT1 = notaFiscalTercoiroT1.StatusNota;
            var chave = notaFiscalTercoiroT1.Chave;
            if (!StatusNfeTerceiroT1Autorizada.Contains(statusNfeTerceiroT1))
            {
                LogDeErroServico?.Invoke($"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}]" + $" por que não há uma chave de acesso válida com status Autorizada\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = empresaLocal.DiretorioXml,
                DataDoDocumentoFiscal = notaFiscalTercoiroT1.DataEmissao,
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = empresaLocal.PadraoDeNomeXmlNfe,
                Extensao = ExtensaoDoXml,
                DocumentoFiscal = notaFiscalTercoiroT1,
                NomesFixos = new List<string> { $"NFe{chave}{ExtensaoDoXml}" }
            };
            var caminhoDoArquivoXmlNfse = LocalizarArquivoFiscal(busca);

            if (!string.IsNullOrWhiteSpace(caminhoDoArquivoXmlNfse))
            {
                LogDeErroServico?.Invoke($"Arquivo de XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
                return caminhoDoArquivoXmlNfse;
            }

            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de XML [{busca.DescricaoDosNomesProcurados}] no diretório [{empresaLocal.DiretorioXml}]", null);
            return string.Empty;
        }

        /// <summary>
        /// No directory is searched. The XML stored on the authorised record is written to the
        /// temporary folder as procNFE{Chave}.xml, overwriting any earlier copy, and that temporary
        /// path is returned.
        /// </summary>
        private string ObterNomeXmlObtaVanNfe(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            var idDoDocumento = new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId };
            var notaFiscalTercoiroObtaVan = _todasAsNfeObtaVan.ObterPor(empresaLocal, idDoDocumento);

            if (notaFiscalTercoiroObtaVan == null)
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento" + $" para procura do XML\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }
            var statusNfeTerceiroObtaVan = notaFiscalTercoiroObtaVan.StatusNota;
            var chaveObtaVanNfe = notaFiscalTercoiroObtaVan.Chave;

            if (!StatusNfeTerceiroObtaVanNfeAutorizada.Contains(statusNfeTerceiroObtaVan))
            {
                LogDeErroServico?.Invoke($"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}] " + $"por que não há uma chave de acesso válida com status Autorizada\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            // ObtaVan keeps the XML content in the record. Without content there is nothing to
            // write.
            if (string.IsNullOrEmpty(notaFiscalTercoiroObtaVan.XmlNfe))
            {
                LogDeErroServico?.Invoke($"XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] não encontrado", null);
                return string.Empty;
            }

            var nomeArquivoXmlObtaVan = $"procNFE{chaveObtaVanNfe}{ExtensaoDoXml}";
            var caminhoArquivo = Path.Combine(Path.GetTempPath(), nomeArquivoXmlObtaVan);
            _servicoDeInfraArquivo.EscreverArquivo(caminhoArquivo, notaFiscalTercoiroObtaVan.XmlNfe);
            // The existence check confirms that EscreverArquivo produced the file before its path
            // is handed to the caller.
            if (_servicoDeInfraArquivo.VerificaSeOArquivoExiste(caminhoArquivo))
            {
                LogDeErroServico?.Invoke($"Arquivo de XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
                return caminhoArquivo;
            }

            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo [{caminhoArquivo}]  de XML no diretório especificado", null);
            return string.Empty;
        }

        private string ObterNomeDoXmlParaNfe(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Needs an invoice-process record with an authorised Status. ChaveNfe and NumeroLote
            // feed the fixed names, and DataDeAutorizacao resolves the directory.
            var invoiceProcesso = _todasAsInvoiceProcesso.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);
            if (invoiceProcesso == null)
            {
                LogDeErroServico?.Invoke($"Não foi possível identificar a chave de acesso e/ou o status do documento" + $" para procura do XML\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var statusNfe = invoiceProcesso.Status;
            var chave = invoiceProcesso.ChaveNfe;
            var numeroLote = invoiceProcesso.NumeroLote;
            if (!StatusNfeNfseAutorizada.Contains(statusNfe))
            {
                LogDeErroServico?.Invoke($"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}]" + $" por que não há uma chave de acesso válida com status Autorizada\n" + $"Aguardando chave de acesso válida com status Autorizada ", null);
                return string.Empty;
            }

            var usarTaxParaEmissaoDeNfe = ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper());

            // NF-e models use DiretorioXml, PadraoDeNomeXmlNfe and procNFE{ChaveNfe}.xml. Any
            // other model uses DiretorioXmlNfse, PadraoDeNomeXmlNfse and nfse-{NumeroLote}.xml.
            var diretorioDoXml = usarTaxParaEmissaoDeNfe ? empresaLocal.DiretorioXml : empresaLocal.DiretorioXmlNfse;

            var busca = new BuscaDeArquivoFiscal
            {
                Diretorio = diretorioDoXml,
                DataDoDocumentoFiscal = invoiceProcesso.DataDeAutorizacao,
                UsarPadraoDeNome = empresaLocal.UsarPadraoDeNome,
                PadraoDeNome = usarTaxParaEmissaoDeNfe ? empresaLocal.PadraoDeNomeXmlNfe : empresaLocal.PadraoDeNomeXmlNfse,
                Extensao = ExtensaoDoXml,
                DocumentoFiscal = invoiceProcesso,
                NomesFixos = new List<string> { usarTaxParaEmissaoDeNfe ? $"procNFE{chave}{ExtensaoDoXml}" : ObterNomeDeArquivoXmlDaNfse($"{numeroLote}") }
            };
            var caminhoDoArquivoXmlNfse = LocalizarArquivoFiscal(busca);

            if (!string.IsNullOrWhiteSpace(caminhoDoArquivoXmlNfse))
            {
                LogDeErroServico?.Invoke($"Arquivo de XML para o documento [DocEntry:{documentoOuParcela.DocumentoId}] localizado", null);
                return caminhoDoArquivoXmlNfse;
            }

            LogDeErroServico?.Invoke($"Não foi possível localizar o arquivo de XML [{busca.DescricaoDosNomesProcurados}] no diretório [{diretorioDoXml}]", null);
            return string.Empty;
        }

        /// <summary>
        /// Returns false for a negative SequenciaId or a non-NFS-e model, which means no check
        /// applies. Returns true when the company has no option to check or the record is
        /// authorised. Throws with a message naming modeloDescricao when the record is missing or
        /// not authorised.
        /// </summary>
        public bool ValidarStatusParaNfse(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, string modeloDescricao)
        {
            if (documentoOuParcela.SequenciaId < 0) return false;
            if (!ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper())) return false;
            // A company with neither UsaTaxNfse nor UsarNfeTerceiro allows the slip without a
            // lookup.
            if (!empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro) return true;

            if (!empresaLocal.UsarNfeTerceiro)
            {
                var taxNfse = _todosOsTaxOneDocumento.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);
                if (taxNfse == null)
                {
                    throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                }
                if (!StatusNfeNfseAutorizada.Contains(taxNfse.StatusId))
                {
                    throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                }

                return true;
            }

            // Any third-party back end not listed in this switch falls to the final return true
            // without a check.
            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                // ObtaVanNFe has no NFS-e records, so NFS-e slips are allowed without a check.
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                    return true;
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    var notaFiscalTercoiroT1 = _todasAsNfsesSkil.ObterPor(empresaLocal, new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId });
                    if (notaFiscalTercoiroT1 == null)
                    {
                        throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                    }
                    if (!StatusNfseTerceiroT1Autorizada.Contains(notaFiscalTercoiroT1.StatusNota))
                    {
                        throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                    }
                    return true;
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    var notaFiscalTercoiroObtaVan = _todasAsNfseObtaVan.ObterPor(empresaLocal, new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId });
                    if (notaFiscalTercoiroObtaVan == null)
                    {
                        throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                    }
                    // This compares against the ObtaVan NF-e list, which holds the same value "2"
                    // as the NFS-e list.
                    if (!StatusNfeTerceiroObtaVanNfeAutorizada.Contains(notaFiscalTercoiroObtaVan.StatusNota))
                    {
                        throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                    }
                    return true;

            }
            return true;
        }

        /// <summary>
        /// Returns normally when the slip may be issued and throws otherwise. Unlike the NFS-e
        /// check, the company flags are tested before the model, and any non-NF-e model returns
        /// without a check.
        /// </summary>
        public void ValidarStatusParaNfe(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, string modeloDescricao)
        {
            if (!empresaLocal.UsaTaxNfe && !empresaLocal.UsarNfeTerceiro) return;
            if (!ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper())) return;

            if (!empresaLocal.UsarNfeTerceiro)
            {
                // The Tax path requires an invoice-process record with a Status in
                // StatusNfeNfseAutorizada. A missing record and an unauthorised status throw
                // different messages.
                var invoiceProcesso = _todasAsInvoiceProcesso.ObterPor(empresaLocal, (int)documentoOuParcela.TipoDeDocumentoEnum, documentoOuParcela.DocumentoId);
                if (invoiceProcesso == null)
                {
                    throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                }
                if (!StatusNfeNfseAutorizada.Contains(invoiceProcesso.Status))
                {
                    throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                }
            }
            else
            {
                ValidaNfeTerceiroAutorizada(documentoOuParcela, empresaLocal, modeloDescricao);
            }
        }

        private void ValidaNfeTerceiroAutorizada(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, string modeloDescricao)
        {
            // Only T1, ObtaVanNFe and ObtaVanNFeNfse are checked. Other third-party back ends
            // pass without a check.
            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                {
                    // Throws when the T1 NF-e record is missing or its status is not "3".
                    var nfeTerceiroT1 = _todasAsNfesSkil.ObterPor(empresaLocal, new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId });
                    if (nfeTerceiroT1 == null)
                    {
                        throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                    }

                    if (!StatusNfeTerceiroT1Autorizada.Contains(nfeTerceiroT1.StatusNota))
                    {
                        throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                    }

                    break;
                }
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                {
                    // Both ObtaVan variants check the ObtaVan NF-e store against "2" and throw
                    // when the record is missing or not authorised.
                    var nfeTerceiroObtaVanNfe = _todasAsNfeObtaVan.ObterPor(empresaLocal, new IdDoDocumento { TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum, DocumentoId = documentoOuParcela.DocumentoId });
                    if (nfeTerceiroObtaVanNfe == null)
                    {
                        throw new Exception($"Não foi possível identificar a chave de acesso e/ou o status do documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}]");
                    }

                    if (!StatusNfeTerceiroObtaVanNfeAutorizada.Contains(nfeTerceiroObtaVanNfe.StatusNota))
                    {
                        throw new Exception($"Geração de boleto não autorizada para o Documento {modeloDescricao} de [DocEntry:{documentoOuParcela.DocumentoId}] por que não há uma chave de acesso válida com status Autorizada");
                    }

                    break;
                }
            }
        }
    }
}
