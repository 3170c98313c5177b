/*
 * Generates bank collection slips for a batch of documents, either as a background service or on
 * manual request, and maps slips back to the documents or parcels they cover.
 * GerarBoletoPeloServico fills in payment data and contracts, sets aside documents that raised
 * errors and NFS-e still lacking their link, then splits the rest into standalone slips and
 * per-contract groups. Each contract group is generated either one slip per document or as grouped
 * slips, depending on the contract flag and the general settings. Problems are reported through
 * the LogDeErroServico callback, which is set at the start of each run and read by the helper
 * methods.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Maps one slip back to the document entries it covers. An empty list means there is
        /// nothing to update. A standalone slip yields at most one entry. A grouped slip yields one
        /// entry per parcel that is still eligible.
        /// </summary>
        private List<DocumentoOuParcela> ObterDocumentoOuParcela(BoletoDeCobranca boleto)
        {
            var documentoOuParcelas = new List<DocumentoOuParcela>();
            // Slips of these types have no underlying document to update. The same list filters
            // both the standalone branch and the grouped branch.
            var tiposNotasNaoAtualizaveis = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                TipoDeDocumentoDeBoletoEnum.Boleto,
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
            };

            if (!boleto.ParcelasAgrupadas)
            {
                if (tiposNotasNaoAtualizaveis.Contains(boleto.TipoDeDocumentoEnum))
                    return documentoOuParcelas;

                documentoOuParcelas.Add(new DocumentoOuParcela
                {
                    EmpresaId = boleto.EmpresaId,
                    DocumentoId = boleto.DocumentoId,
                    TipoDeDocumentoEnum = boleto.TipoDeDocumentoEnum,
                    ParcelaId = boleto.ParcelaId,
                    VencimentoDaParcela = boleto.DataVencimento
                });

                return documentoOuParcelas;
            }

            // The slip is wrapped in a one-element list only to reuse the batch lookup that loads
            // the parcels of grouped slips.
            var boletosAgrupados = ObterBoletosAgrupadosComParcelas(new List<BoletoDeCobranca> { boleto });

            if (!boletosAgrupados.Any())
                return documentoOuParcelas;

            // Parcels whose own document type is in the non-updatable list are dropped here,
            // as in the standalone branch above, where those types yield
            // nothing. Every parcel takes the group slip's due date, not its own.
            var parcelasComBoleto = boletosAgrupados
                .SelectMany(x => x.Parcelas.Where(p => !tiposNotasNaoAtualizaveis.Contains((TipoDeDocumentoDeBoletoEnum) p.TipoDocumento))).ToList();

            documentoOuParcelas.AddRange(parcelasComBoleto.Select(parcela => new DocumentoOuParcela
            {
                EmpresaId = boleto.EmpresaId,
                DocumentoId = parcela.DocumentoId,
                TipoDeDocumentoEnum = (TipoDeDocumentoDeBoletoEnum) parcela.TipoDocumento,
                ParcelaId = parcela.Parcela,
                VencimentoDaParcela = boleto.DataVencimento
            }));

            return documentoOuParcelas;
        }

        /// <summary>
        /// Collapses parcels into one entry per document, keyed by DocumentoId, document type and
        /// ParceiroCodigo, and replaces the caller's list through ref. For example, parcels 1 and 2
        /// of document 5 for the same partner become a single entry with ParcelaId -1. Manual
        /// accounting entries are never merged and keep their own ParcelaId.
        /// </summary>
        private void RemoveParcelasDoDocumento(ref List<DocumentoOuParcela> documentoOuParcelas)
        {
            var listaDeDocumentos = new List<DocumentoOuParcela>();

            documentoOuParcelas.ForEach(x =>
            {
                if (listaDeDocumentos.Exists(d => d.DocumentoId == x.DocumentoId && d.TipoDeDocumentoEnum == x.TipoDeDocumentoEnum && d.ParceiroCodigo == x.ParceiroCodigo) && x.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                    return;

                // Only the fields listed here are copied; any other field of the new entry keeps
                // its default value.
                var novoDocumento = new DocumentoOuParcela
                {
                    EmpresaId = x.EmpresaId,
                    DocumentoId = x.DocumentoId,
                    TipoDeDocumentoEnum = x.TipoDeDocumentoEnum,
                    BancoDeDados = x.BancoDeDados,
                    ParceiroNome = x.ParceiroNome,
                    ParceiroCodigo = x.ParceiroCodigo,
                    TentativaDeGeracaoDeBoleto = x.TentativaDeGeracaoDeBoleto,
                    BoletoSalvoPeloServico = x.BoletoSalvoPeloServico,
                    ContratoBancario = x.ContratoBancario,
                    DanfeImpressoPeloServico = x.DanfeImpressoPeloServico,
                    ModeloDaNota = x.ModeloDaNota,
                    FormaDePagamento = x.FormaDePagamento,
                    SerialDaNota = x.SerialDaNota,
                    SerieStr = x.SerieStr,
                    ParcelaId = x.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual ? x.ParcelaId : -1
                };

                listaDeDocumentos.Add(novoDocumento);
            });

            documentoOuParcelas = listaDeDocumentos;
        }

        private void VerificaSeExisteDocumentoNaLista(List<DocumentoOuParcela> documentoOuParcelas)
        {
            if (documentoOuParcelas.IsEmpty())
                throw new Exception("Não há documentos selecionados.");
        }

        /// <summary>
        /// Service entry point. Every exception is caught and passed to the callback, so a failure
        /// while processing one contract also stops the contracts after it in the loop.
        /// </summary>
        public void GerarBoletoPeloServico(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, bool chamadoPeloServico = true, Action<string, object> logDeErroServico = null)
        {
            LogDeErroServico = logDeErroServico;

            try
            {
                // When no general settings are stored, a default instance is used, so both
                // grouping flags read as their defaults.
                var configuracaoGeral = _servicoDeConfiguracoesGerais.Obter() ?? new ConfiguracaoGeral();

                // These two steps run before the filters below, which decide each document's path
                // from FormaDePagamento and ContratoBancario.
                PreencherFormaDePagamentoCasoNecessario(documentoOuParcelas, empresaLocal, configuracaoGeral);

                var documentosExcessao = PreencherContratoCasoNecessario(documentoOuParcelas, empresaLocal);

                FormatarDocumentosExcessaoSeNecessario(empresaLocal, logDeErroServico, documentosExcessao);

                // NFS-e documents that still have no link are removed before any slip is built, so
                // they are skipped in this cycle rather than failing it.
                documentoOuParcelas = DesconsiderarNfsesSemQueryNfse(documentoOuParcelas, empresaLocal);

                var documentosIdsExcessao = ObterDocumentosIdsComExcecao(documentosExcessao);

                GerarBoletoAvulsoSeNecessario(documentoOuParcelas, documentosIdsExcessao, empresaLocal, chamadoPeloServico);

                var documentosComContrato = ObterDocumentosComContrato(documentoOuParcelas, documentosIdsExcessao, empresaLocal);

                // Each group key is a contract, and it can be null. A document with a payment
                // method but no contract falls into the null group, because null != 0 is true.
                foreach (var documentosDoContrato in documentosComContrato)
                {
                    ProcessarDocumentosDoContrato(documentosDoContrato.ToList(), documentosDoContrato.Key, empresaLocal, configuracaoGeral, chamadoPeloServico);
                }
            }
            catch (Exception ex)
            {
                LogDeErroServico?.Invoke("Erro: " + ex.Message, ex);
            }
        }

        private void ProcessarDocumentosDoContrato(List<DocumentoOuParcela> documentos, ContratoBancario contrato, EmpresaLocal empresaLocal, ConfiguracaoGeral configuracaoGeral, bool chamadoPeloServico)
        {
            // The grouped path is taken when the contract asks for grouping by partner and due
            // date, or when the general settings group by invoice number. Otherwise each document
            // gets its own slip.
            if (contrato?.AgruparBoletoGeracaoAutomaticaParceiroEVencimento == true || configuracaoGeral.GerarBoletoAgrupadoNumeroDaFatura)
            {
                var boletos = ObterBoletosParaGeracaoAgrupada(documentos, empresaLocal, chamadoPeloServico, contrato);

                // Only the generated slips are used; the second tuple element is discarded.
                var (boletosAgrupados, _) = GerarBoletoAgrupado(boletos, empresaLocal, geradoPeloServico: chamadoPeloServico);

                var boletosAgrupadosValidos = ObterBoletosAgrupadosValidos(boletosAgrupados, configuracaoGeral);

                SalvarBoletoAgrupado(boletosAgrupadosValidos);
                return;
            }

            GerarBoleto(documentos, empresaLocal, chamadoPeloServico: chamadoPeloServico);
        }

        /// <summary>
        /// The invoice-number rule applies only when that setting is on. Slips that were not
        /// grouped but still carry an invoice number are held back and logged, while the rest are
        /// saved. This also happens when the contract flag is set as well.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosAgrupadosValidos(List<BoletoDeCobranca> boletos, ConfiguracaoGeral configuracaoGeral)
        {
            if (!configuracaoGeral.GerarBoletoAgrupadoNumeroDaFatura)
                return boletos;

            var boletosAgrupadosValidos = boletos
                .Where(boleto => boleto.ParcelasAgrupadas || string.IsNullOrWhiteSpace(boleto.NumeroDaFatura))
                .ToList();

            var boletosAgrupadosInvalidos = boletos
                .Where(boleto => !boleto.ParcelasAgrupadas && !string.IsNullOrWhiteSpace(boleto.NumeroDaFatura))
                .ToList();

            if (boletosAgrupadosInvalidos.Count > 0)
                ProcessarLogErroParidadeDeBoleto(boletosAgrupadosInvalidos);

            return boletosAgrupadosValidos;
        }

        private void ProcessarLogErroParidadeDeBoleto(List<BoletoDeCobranca> boletos)
        {
            foreach (var boleto in boletos)
                LogDeErroServico?.Invoke($"Boleto não gerado para o Documento [{boleto.DocumentoId}]: " +
                                         $"Aguardando paridade para o número de fatura [{boleto.NumeroDaFatura}]", boleto);
        }

        private void GerarBoletoAvulsoSeNecessario(List<DocumentoOuParcela> documentoOuParcelas, List<IdDoDocumento> documentosIdsExcessao, EmpresaLocal empresaLocal, bool chamadoPeloServico)
        {
            // Standalone slips cover documents with no payment method or with contract code 0,
            // excluding documents that raised errors earlier. Unlike the contract selection, this
            // filter does not check EmpresaId.
            var documentosParaBoletoAvulso = documentoOuParcelas.Where(d =>
                (String.IsNullOrEmpty(d.FormaDePagamento) ||
                 d.ContratoBancario?.Codigo == 0) &&
                !documentosIdsExcessao.Exists(x => x.DocumentoId == d.DocumentoId && x.TipoDoDocumento == (int)d.TipoDeDocumentoEnum)).ToList();

            if (!documentosParaBoletoAvulso.Any())
                return;

            GerarBoleto(documentosParaBoletoAvulso, empresaLocal, chamadoPeloServico: chamadoPeloServico);
        }

        /// <summary>
        /// Returns the input list unchanged when no document needs the NFS-e link. Otherwise it
        /// logs and removes every document whose link is still missing.
        /// </summary>
        private List<DocumentoOuParcela> DesconsiderarNfsesSemQueryNfse(List<DocumentoOuParcela> documentoOuParcelas, EmpresaLocal empresaLocal)
        {
            var documentosParaFiltro = documentoOuParcelas
                .Where(documento => ExigeLinkDaNfse(empresaLocal, documento, documento.ContratoBancario))
                .ToList();

            if (!documentosParaFiltro.Any())
                return documentoOuParcelas;

            var documentosSemQueryNfse = ObterDocumentosSemQueryNfse(documentosParaFiltro, empresaLocal);

            documentosSemQueryNfse.ForEach(documento =>
            {
                LogDeErroServico?.Invoke(
                    $"Documento [{documento.DocumentoId}] serial [{documento.SerialDaNota}] desconsiderado no ciclo: " +
                    "NFS-e sem o link no campo Query NFSe",
                    documento);
            });

            // The removed items are the same instances taken from this list, so Contains matches
            // them directly.
            return documentoOuParcelas
                .Where(documento => !documentosSemQueryNfse.Contains(documento))
                .ToList();
        }

        /// <summary>
        /// Manual counterpart of the service filter. Instead of logging and skipping, it throws
        /// NfseSemQueryNfseException when the link is required and queryNfse is null or empty.
        /// </summary>
        private void ValidarLinkDaNfseNaGeracaoManual(EmpresaLocal empresaDoDocumento, DocumentoOuParcela documentoOuParcela, ContratoBancario contrato, string queryNfse)
        {
            if (!ExigeLinkDaNfse(empresaDoDocumento, documentoOuParcela, contrato))
                return;

            if (!string.IsNullOrEmpty(queryNfse))
                return;

            throw new NfseSemQueryNfseException(
                $"Não é possível gerar o boleto do documento [{documentoOuParcela.DocumentoId}] serial [{documentoOuParcela.SerialDaNota}]: " +
                "o link da NFS-e ainda não foi gravado no campo Query NFSe da nota.");
        }

        /// <summary>
        /// All five conditions must hold. The note model is upper-cased before it is looked up
        /// among the NFS-e models.
        /// </summary>
        private bool ExigeLinkDaNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, ContratoBancario contrato)
        {
            return empresaLocal.GerarBoletoAposAutorizacaoNf &&
                   empresaLocal.UsaTaxNfse &&
                   empresaLocal.DanfeNFSeViaLink &&
                   contrato?.GravarQueryNfseNoBoleto == true &&
                   _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper());
        }

        /// <summary>
        /// Reads the "U_TX_QueryPrint" user field for the given documents and keeps those where it
        /// is non-empty. It returns the input documents that matched none of them by id and type,
        /// so a document the query does not return at all also counts as missing its link.
        /// </summary>
        private List<DocumentoOuParcela> ObterDocumentosSemQueryNfse(List<DocumentoOuParcela> documentos, EmpresaLocal empresaLocal)
        {
            var documentosIds = documentos.Select(documento => new IdDoDocumento
            {
                DocumentoId = documento.DocumentoId,
                TipoDoDocumento = (int)documento.TipoDeDocumentoEnum
            }).ToList();

            var nfsesLiberadasParaBoleto = _todosOsDocumentosDoSap
                .ObterComCampoDeUsuario(empresaLocal, documentosIds, "U_TX_QueryPrint")
                .Where(documento =>
                    !string.IsNullOrEmpty(documento.CamposDeUsuario
                        .FirstOrDefault(campo => campo.Key == "U_TX_QueryPrint").Value?.ToString()))
                .ToList();

            return documentos.Where(documentoNfse =>
                !nfsesLiberadasParaBoleto.Exists(documento =>
                    documento.DocumentoId == documentoNfse.DocumentoId &&
                    documento.DocumentoTipo == (int)documentoNfse.TipoDeDocumentoEnum))
                .ToList();
        }

        /// <summary>
        /// Reduces the error entries to id and type pairs, the shape used by the exclusion checks
        /// in the two selections.
        /// </summary>
        private List<IdDoDocumento> ObterDocumentosIdsComExcecao(List<DocumentoExcessao> documentosExcecao)
        {
            return documentosExcecao.Select(x => new IdDoDocumento
            {
                DocumentoId = x.DocumentoId,
                TipoDoDocumento = x.DocumentoTipo
            }).ToList();
        }

        private List<IGrouping<ContratoBancario, DocumentoOuParcela>> ObterDocumentosComContrato(List<DocumentoOuParcela> documentoOuParcelas, List<IdDoDocumento> documentosIdsExcecao, EmpresaLocal empresaLocal)
        {
            // This selection takes the documents that the standalone one does not pick: a
            // payment method is present and the contract code is not 0.
            return documentoOuParcelas.Where(documento =>
                documento.EmpresaId == empresaLocal.Codigo &&
                (!string.IsNullOrEmpty(documento.FormaDePagamento) &&
                 documento.ContratoBancario?.Codigo != 0) &&
                !documentosIdsExcecao.Exists(excecao => excecao.DocumentoId == documento.DocumentoId &&
                                                        excecao.TipoDoDocumento == (int)documento.TipoDeDocumentoEnum))
                .GroupBy(documento => documento.ContratoBancario).ToList();
        }

        /// <summary>
        /// With the contract flag set, every document goes to grouping. Otherwise only
        /// invoice-number grouping applies: documents without an invoice number get individual
        /// slips right away, and only those with one are returned for grouping.
        /// </summary>
        private List<DocumentoOuParcela> ObterBoletosParaGeracaoAgrupada(List<DocumentoOuParcela> documentos, EmpresaLocal empresaLocal, bool chamadoPeloServico, ContratoBancario contrato)
        {
            if (contrato?.AgruparBoletoGeracaoAutomaticaParceiroEVencimento ?? false)
                return documentos;

            var documentosSemNumeroFatura = documentos.Where(d => string.IsNullOrWhiteSpace(d.NumeroDaFatura)).ToList();
            if (documentosSemNumeroFatura.Any())
                GerarBoleto(documentosSemNumeroFatura, empresaLocal, chamadoPeloServico: chamadoPeloServico);

            // IsNullOrWhiteSpace is used here as in the line above, so a
            // whitespace-only invoice number is handled by one path only.
            return documentos.Where(d => !string.IsNullOrWhiteSpace(d.NumeroDaFatura)).ToList();
        }

        private void FormatarDocumentosExcessaoSeNecessario(EmpresaLocal empresaLocal, Action<string, object> logDeErroServico, List<DocumentoExcessao> documentosExcessao)
        {
            // Error entries with the same message and stack are logged once, listing all their
            // serials.
            var documentosParaFormatar = documentosExcessao.GroupBy(x => new { x.MensagemErro, x.StackDoErro });
            foreach (var erros in documentosParaFormatar)
            {
                var serials = erros.Select(x => x.Serial);
                var mensagemErro = $"Erro: [{erros.Key.MensagemErro}] ao gerar boletos para os documentos com serial [{string.Join(",", serials)}]";
                logDeErroServico?.Invoke(mensagemErro, null);

                // Only error entries whose DocumentoTipo is one of these two values are marked as
                // failed in the document store. Entries of other types are only logged.
                var tipoDocumentoParaNaoValida = new List<int>() { 30, 10000 };

                var documentoOuParcelasParaMarcarComoErro = erros
                    .Where(x => tipoDocumentoParaNaoValida.Contains(x.DocumentoTipo))
                    .Select(d => new DocumentoOuParcela
                    {
                        TipoDeDocumentoEnum = (TipoDeDocumentoDeBoletoEnum) d.DocumentoTipo,
                        DocumentoId = d.DocumentoId
                    }).ToList();

                // This call runs once per error group, even when the filter above leaves the list
                // empty.
                this._todosOsDocumentosDoSap.AtualizarComoErroGeracaoBoleto(empresaLocal, documentoOuParcelasParaMarcarComoErro);
            }
        }
    }
}
