/*
 * Prints bank-collection slips (boletos) and, optionally, the matching DANFE files, and saves a
 * slip PDF to disk when configured. The document-based ImprimirBoletos groups the input by
 * DocumentoId, optionally prints DANFEs for documents that have no slip, then calls the slip-based
 * overload. That overload reloads the slips by code, splits them into ungrouped and grouped sets,
 * and sends each set to its own print loop. Both loops render slip images, fill one reused
 * ImpressaoParametro per document or slip, print it, then mark slips and DANFEs as printed inside
 * a transaction. The shared _progressoContador field counts processed items across these calls and
 * is reset to zero at the end of the document-based overload.
 */
#region
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
#endregion

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Does nothing unless both the general setting and the company's SalvarBoleto flag are on.
        /// The PDF is written first and the database flags are updated after it, so a failure in
        /// any later step deletes the written file before the exception propagates. The completion
        /// message is sent through LogDeErroServico.
        /// </summary>
        private void GerarPdfDoBoletoSeNecessario(BoletoDeCobranca boletoDeCobranca, ContratoBancario contratoBancario,
            EmpresaLocal empresaLocal)
        {
            if (!_configuracaoGeral.GerarPdfAoGerarBoleto || !empresaLocal.SalvarBoleto) return;

            var diretorioParaSalvar = ObterCaminhoDiretorioFormatado(boletoDeCobranca, empresaLocal, empresaLocal.DiretorioParaBoleto);
            // An empty path skips directory creation; CreateDirectory also creates any missing
            // parent folders.
            if (!string.IsNullOrEmpty(diretorioParaSalvar) && !Directory.Exists(diretorioParaSalvar))
                Directory.CreateDirectory(diretorioParaSalvar);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Declared outside the try so the catch can tell whether a file exists; it stays
                // empty if the PDF call throws before returning, and then nothing is removed.
                var nomeArquivo = string.Empty;
                try
                {
                    // This call writes the PDF through
                    // SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca and returns the saved
                    // file's name.
                    nomeArquivo = ObterNomeDoArquivoDePdfDoBoleto(empresaLocal, boletoDeCobranca, contratoBancario);
                    var listDeIdDoDocumento = ObterIdsDoDocumentDoBoleto(new List<BoletoDeCobranca>() { boletoDeCobranca });

                    // The saved-to-disk flag is set by the slip's DocumentoId, not by its Codigo.
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoSalvoNoDisco(new List<int>() { boletoDeCobranca.DocumentoId });

                    // Manual accounting entries and standalone slips get only the slip-side flag;
                    // every other type also has its document note flagged.
                    var tiposPulados2 = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso };
                    if (!tiposPulados2.Contains(boletoDeCobranca.TipoDeDocumentoEnum))
                    {
                        _todosOsDocumentosDoSap.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal, listDeIdDoDocumento);
                    }

                    // The invoice-model report is saved only when a contract exists, the contract
                    // asks for it and its report stream is not empty.
                    if (contratoBancario != null && contratoBancario.ImprimirModeloFaturaComBoleto && contratoBancario.RelatorioModeloFaturaStream.Length > 0)
                    {
                        var relatorioParaSalvar = _todosOsRelatorioModeloDeFaturamento.ObterRelatorioPdf(contratoBancario, boletoDeCobranca, empresaLocal);
                        if (relatorioParaSalvar != null)
                            _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorioParaSalvar, empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);
                    }

                    // Reached only when every step above succeeded.
                    transacao.Complete();
                }
                catch (Exception)
                {
                    if (!string.IsNullOrEmpty(nomeArquivo))
                    {
                        _servicoDeInfraArquivo.Remover(nomeArquivo);
                    }
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
            LogDeErroServico?.Invoke($"Boleto(s) do documento DocEntry[{boletoDeCobranca.DocumentoId}], Parcela [{boletoDeCobranca.ParcelaId}] - Empresa[{empresaLocal.NomeDaEmpresa}], Parceiro [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}], salvos no diretório: {diretorioParaSalvar}", null);
        }
        
        /// <summary>
        /// Wraps the single slip in a list, renders it with ObterBoletosParaImpressao, and saves
        /// the first rendered entry. The invoice-report list is filled by that call but not used
        /// here.
        /// </summary>
        public string ObterNomeDoArquivoDePdfDoBoleto(EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca, ContratoBancario contratoBancario, bool ehTeste = false)
        {
            var relatorioFatura = new List<RelatorioModeloFatura>();
            var boletos = ObterBoletosParaImpressao(new List<BoletoDeCobranca> { boletoDeCobranca }, relatorioFatura);
            return _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletos.FirstOrDefault(), empresaLocal);
        }

        /// <summary>
        /// Slips are reloaded by Codigo through ObterPor, so the printed data comes from that
        /// lookup rather than from the passed objects. Ungrouped slips are printed first. The
        /// method returns early when no slip has ParcelasAgrupadas set.
        /// </summary>
        public void ImprimirBoletos(List<BoletoDeCobranca> boletosDeCobranca, ParametroCobranca parametroCobranca = null, EmpresaLocal empresaLocal = null, Action<int, string> progressoArgs = null, bool ehCarne = false)
        {
            var mensagem = $"[TortaRia] Obtendo boletos com documentos ou parcelas, aguarde...";
            progressoArgs?.Invoke(_progressoContador, mensagem);
            LogDeErroServico?.Invoke(mensagem, null);
            var boletos = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());
            
            var boletosSemAgrupamento = boletos.Where(b => !b.ParcelasAgrupadas).ToList();
            // The dictionary maps each slip code to its single DocumentoOuParcela; the list holds
            // the slips to print, and the companies are used later to resolve printer and DANFE
            // settings.
            var (boletosComNota, boletosParaImprimir, empresasLocals) = ObterBoletosComDocumentosOuParcelas(boletosSemAgrupamento, empresaLocal);

            if (boletosParaImprimir.Any())
            {
                ImprimirBoletoEDanfe(empresasLocals, parametroCobranca, boletosParaImprimir, boletosComNota, progressoArgs, ehCarne);
            }

            var boletosAgrupados = boletos.Where(b =>  b.ParcelasAgrupadas).ToList();
            if (!boletosAgrupados.Any()) return;
            
            mensagem = $"[TortaRia] Obtendo boletos agrupados com documentos ou parcelas, aguarde...";
            progressoArgs?.Invoke(_progressoContador, mensagem);
            LogDeErroServico?.Invoke(mensagem, null);

            // Here each slip code maps to a list of documents, because one grouped slip covers
            // several parcels or documents.
            var (boletosComNotaAgrupado, boletosParaImprimirAgrupado, empresasLocaisAgrupado) =
                ObterBoletosAgrupadosComDocumentosOuParcelas(boletosAgrupados, empresaLocal);
            
            if (boletosParaImprimirAgrupado.Any())
            {
                ImprimirBoletoAgrupadosEDanfe(empresasLocaisAgrupado, parametroCobranca, boletosParaImprimirAgrupado, boletosComNotaAgrupado, progressoArgs, ehCarne);
            }
        }

        /// <summary>
        /// Works one DocumentoId at a time. For example, parcels 1 and 2 of document 10 and parcel
        /// 1 of document 11 give two passes, each printing only that document's slips.
        /// </summary>
        public void ImprimirBoletos(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametroCobranca = null, Action<int, string> progressoArgs = null, bool ehCarne = false)
        {
            progressoArgs?.Invoke(_progressoContador, "[TortaRia] Preparando para imprimir os boletos, aguarde...");

            foreach (var grupos in documentoOuParcelas.GroupBy(x => x.DocumentoId))
            {
                var documentosOuParcelasDoDocumento = grupos.ToList();
                var boletosDoDocumento = ObterBoletosDosDocumentosOuParcelas(documentosOuParcelasDoDocumento);

                // With ImprimirDanfeJuntoComBoleto, DANFEs are printed here only for documents
                // that have no slip; documents that have slips get their DANFE in the slip print
                // loop.
                if (parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto)
                {
                    var documentoSemBoletos = ObterDocumentosSemBoletos(documentosOuParcelasDoDocumento, boletosDoDocumento);
                    if (documentoSemBoletos.Any())
                    {
                        // The callback writes the DANFE service's progress into
                        // _progressoContador, so the slip printing that follows continues counting
                        // from that value.
                        _servicoDeDanfeXml.ImprimirDanfe(empresaLocal, documentoSemBoletos, null, parametroCobranca, (progresso, mensagem) =>
                        {
                            _progressoContador = progresso;
                            progressoArgs?.Invoke(_progressoContador, mensagem);
                        });
                    }
                }

                ImprimirBoletos(boletosDoDocumento, parametroCobranca, empresaLocal, progressoArgs, ehCarne);
            }

            // Reset so the next run starts counting from zero; the final report uses the input
            // count instead.
            _progressoContador = 0;
            progressoArgs?.Invoke(documentoOuParcelas.Count, "[TortaRia] Finalizando processo, aguarde...");
        }

        /// <summary>
        /// Renders every slip once, prints those from accounting entries through
        /// ImprimirBoletoDeLancamentoContabil, then runs one print pass per distinct document found
        /// in boletosComNota.
        /// </summary>
        private void ImprimirBoletoEDanfe(List<EmpresaLocal> empresasLocals, ParametroCobranca parametroCobranca, List<BoletoDeCobranca> boletosDeCobranca, Dictionary<int, DocumentoOuParcela> boletosComNota, Action<int, string> progressoArgs = null, bool ehCarne = false)
        {
            var relatorioFatura = new List<RelatorioModeloFatura>();
            var boletos = ObterBoletosParaImpressao(boletosDeCobranca, relatorioFatura, false, ehCarne);
            ImprimirBoletoDeLancamentoContabil(empresasLocals, parametroCobranca, boletosDeCobranca, boletos, relatorioFatura, progressoArgs);

            if (!boletosComNota.Any()) return;

            // Grouping by the dictionary value turns entries that share the same
            // DocumentoOuParcela into a single print pass.
            var documentoOuParcelas = boletosComNota.GroupBy(g => g.Value).Select(x => x.Key).ToList();
            // The parameter object is shared by all passes, so the DANFE list, images and report
            // are cleared at the start of each pass.
            var impressaoParametro = new ImpressaoParametro { ImpressaoIndividual = _configuracaoGeral.UsarProcessadorAlternativoImpressaoBoleto };
            var mensagem = string.Empty;
            foreach (var documentoOuParcela in documentoOuParcelas)
            {
                mensagem = $"[TortaRia] Realizando impressão para o documento {documentoOuParcela.DocumentoId}";
                progressoArgs?.Invoke(_progressoContador, mensagem);
                LogDeErroServico?.Invoke(mensagem, null);
                var imprimirBoleto = true;
                impressaoParametro.NomesDosDanfes = new List<string>();
                impressaoParametro.BoletosImagem = new List<MemoryStream>();
                impressaoParametro.RelatorioImpressao = null;

                // A document whose company is not in the list counts as processed and is skipped.
                var empresaLocal = empresasLocals.FirstOrDefault(e => e.Codigo == documentoOuParcela.EmpresaId);
                if (empresaLocal == null)
                {
                    _progressoContador++;
                    continue;
                }

                // boletosIds is a deferred query, evaluated again at each use below. Matching
                // needs both DocumentoId and type, so two documents with the same id but different
                // types stay separate.
                var boletosIds = boletosComNota.Where(x => x.Value.DocumentoId == documentoOuParcela.DocumentoId && x.Value.TipoDeDocumentoEnum == documentoOuParcela.TipoDeDocumentoEnum).Select(x => x.Key);
                var boletosDoDocumento = boletos.Where(b => boletosIds.Contains(b.Key.Codigo)).ToList();
                var relatorioFaturaParaImpressaoRelatorio = relatorioFatura.Where(b => boletosIds.Contains(b.BoletoDeCobranca.Codigo)).ToList();
                // && binds tighter than ||. The DANFE is added when the parameter asks for it, or
                // when running from the service and the company has ImpressaoDeDanfe set.
                if (parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto || ChamadoPeloServico && empresaLocal.ImpressaoDeDanfe)
                {
                    var nomeArquivo = _servicoDeDanfeXml.ObterNomeDoDanfe(empresaLocal, documentoOuParcela);
                    if (!string.IsNullOrEmpty(nomeArquivo))
                    {
                        // From the service, a DANFE already printed by the service is left out;
                        // otherwise it is always included.
                        if (ChamadoPeloServico)
                        {
                            if (!documentoOuParcela.DanfeImpressoPeloServico)
                                impressaoParametro.NomesDosDanfes = new List<string>() { nomeArquivo };
                        }
                        else
                        {
                            impressaoParametro.NomesDosDanfes = new List<string>() { nomeArquivo };
                        }
                    }

                    // Defaults to one copy when no parameter is given.
                    impressaoParametro.NumeroCopiaDanfe = parametroCobranca?.NumeroCopiaDanfe ?? decimal.One.To<int>();
                }

                // With partner customization on, the partner's own setting can block the slip
                // while the DANFE may still print.
                if (_configuracaoGeral.HabilitarCustomizacaoParceiroImprimirBoleto)
                {
                    imprimirBoleto = ObterParceiroImprimirBoleto(documentoOuParcela.ParceiroCodigo, empresaLocal);
                }

                if (imprimirBoleto)
                {
                    // Only the first invoice-model report found for this document's slips is
                    // attached.
                    impressaoParametro.RelatorioImpressao = relatorioFaturaParaImpressaoRelatorio.FirstOrDefault()?.RelatorioImagem;
                    impressaoParametro.BoletosImagem = boletosDoDocumento.Select(b => b.Value).ToList();
                }
                // The parameter's printer wins when it is not empty; otherwise the company printer
                // is used.
                impressaoParametro.Impressora = !string.IsNullOrEmpty(parametroCobranca?.ImpressoraDeBoleto) ? parametroCobranca.ImpressoraDeBoleto : empresaLocal.Impressora;
                impressaoParametro.NumeroCopiaBoletos = parametroCobranca?.NumeroCopiaBoleto ?? decimal.One.To<int>();
                // When the slip is blocked and there is no DANFE, nothing is printed and the item
                // still counts as processed.
                if (imprimirBoleto == false && (impressaoParametro.NomesDosDanfes == null || !impressaoParametro.NomesDosDanfes.Any()))
                {
                    _progressoContador++;
                    continue;
                }
                // This case skips without advancing the counter: the slip is allowed but has no
                // image, and there is no DANFE.
                if (!impressaoParametro.BoletosImagem.Any() && !impressaoParametro.NomesDosDanfes.Any()) continue;

                //Imprimir boleto ou danfe ou ambos
                _todasAsImpressaoBoletoOuDanfe.Imprimir(impressaoParametro);

                // The flags are written after the physical print, inside their own transaction.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    if (imprimirBoleto)
                    {
                        _todosOsBoletosDeCobranca.AtualizarBoletoComoImpresso(boletosIds.ToList());
                        GerarHistoricoBoleto(boletosDoDocumento.Select(b => b.Key).ToList(), false, "Boleto Impresso");
                    }

                    // The DANFE-printed flag is set at document level, keyed by id and type cast
                    // to int.
                    if (impressaoParametro.NomesDosDanfes != null && impressaoParametro.NomesDosDanfes.Any())
                    {
                        _todosOsDocumentosDoSap.AtualizarComoDanfeImpresso(empresaLocal,
                            new IdDoDocumento
                            {
                                DocumentoId = documentoOuParcela.DocumentoId,
                                TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum
                            });
                    }

                    transacao.Complete();
                }

                _progressoContador++;
            }
        }

        /// <summary>
        /// Loads the partner and allows the slip when its ImprimirBoleto value is null, empty after
        /// trimming, or exactly "1". For example, " 1 " trims to "1" and returns true, while "0"
        /// returns false.
        /// </summary>
        private bool ObterParceiroImprimirBoleto(string parceiroCodigo, EmpresaLocal empresaLocal)
        {
            var parceiro = _todosOsParceiros.ObterPor(parceiroCodigo, empresaLocal.BancoDeDados);
            var imprimirBoleto = parceiro.ImprimirBoleto?.Trim();
            var boletoPermitido = string.IsNullOrEmpty(imprimirBoleto) || imprimirBoleto == "1";

            return boletoPermitido;
        }

        /// <summary>
        /// Applies the same rule to a partner that is already loaded.
        /// </summary>
        private bool ObterParceiroImprimirBoleto(Parceiro parceiro)
        {
            var imprimirBoleto = parceiro.ImprimirBoleto?.Trim();
            var boletoPermitido = string.IsNullOrEmpty(imprimirBoleto) || imprimirBoleto == "1";

            return boletoPermitido;
        }

        /// <summary>
        /// Runs one pass per grouped slip, where each slip may cover several documents, each with
        /// its own DANFE.
        /// </summary>
        private void ImprimirBoletoAgrupadosEDanfe(List<EmpresaLocal> empresasLocals, ParametroCobranca parametroCobranca,List<BoletoDeCobranca> boletosDeCobranca, Dictionary<int, List<DocumentoOuParcela>> boletosComNota, Action<int, string> progressoArgs = null, bool ehCarne = false)
        {
            var relatorioFatura = new List<RelatorioModeloFatura>();
            var boletos = ObterBoletosParaImpressao(boletosDeCobranca, relatorioFatura, false, ehCarne);
           
            ImprimirBoletoDeLancamentoContabil(empresasLocals, parametroCobranca, boletosDeCobranca, boletos, relatorioFatura);
                       
            var impressaoParametro = new ImpressaoParametro { ImpressaoIndividual = _configuracaoGeral.UsarProcessadorAlternativoImpressaoBoleto };
            var mensagem = string.Empty;
            foreach (var boletoComNota in boletosComNota)
            {
                mensagem = $"[TortaRia] Realizando impressão de boleto agrupado para o documento {boletoComNota.Key}";
                progressoArgs?.Invoke(_progressoContador, mensagem);
                LogDeErroServico?.Invoke(mensagem, null);
                var imprimirBoleto = true;
                impressaoParametro.NomesDosDanfes = new List<string>();
                impressaoParametro.BoletosImagem = new List<MemoryStream>();
                impressaoParametro.RelatorioImpressao = null;

                // Picks the first listed company that matches any document of this slip.
                var empresaLocal = empresasLocals.FirstOrDefault(e => boletoComNota.Value.Exists(n => n.EmpresaId == e.Codigo));
                if (empresaLocal == null)
                {
                    _progressoContador++;
                    continue;
                }

                var documentosOuParcelasParaImpressaoRelatorio = new List<DocumentoOuParcela>();

                // Looks up the rendered slip and its invoice report by the slip code used as the
                // dictionary key.
                var boletoImagem = boletos.FirstOrDefault(b => b.Key.Codigo == boletoComNota.Key);
                var relatorioFaturaParaImpressaoRelatorio = relatorioFatura.FirstOrDefault(b => b.BoletoDeCobranca.Codigo == boletoComNota.Key);
                if (parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto || ChamadoPeloServico && empresaLocal.ImpressaoDeDanfe)
                {
                    var nomesDosDanfes = new List<string>();
                    // Each document's DANFE is queued separately. The document list records which
                    // ones were queued, so only those get the DANFE-printed flag later.
                    foreach (var doc in boletoComNota.Value)
                    {
                        var nomeArquivo = _servicoDeDanfeXml.ObterNomeDoDanfe(empresaLocal, doc);
                        // A document without a DANFE file name is skipped and is not flagged.
                        if (string.IsNullOrEmpty(nomeArquivo))  continue;
                        if (ChamadoPeloServico)
                        {
                            if (doc.DanfeImpressoPeloServico) continue;
                            nomesDosDanfes.Add(nomeArquivo);
                            documentosOuParcelasParaImpressaoRelatorio.Add(doc);
                        }
                        else
                        {
                            nomesDosDanfes.Add(nomeArquivo);
                            documentosOuParcelasParaImpressaoRelatorio.Add(doc);
                        }

                    }

                    impressaoParametro.NomesDosDanfes = nomesDosDanfes;
                    impressaoParametro.NumeroCopiaDanfe = parametroCobranca?.NumeroCopiaDanfe ?? decimal.One.To<int>();
                }

                if (_configuracaoGeral.HabilitarCustomizacaoParceiroImprimirBoleto)
                {
                    // The partner comes from the rendered slip, not from its documents.
                    imprimirBoleto = ObterParceiroImprimirBoleto(boletoImagem.Key.ParceiroCodigo, empresaLocal);
                }

                if (imprimirBoleto)
                {
                    impressaoParametro.RelatorioImpressao = relatorioFaturaParaImpressaoRelatorio?.RelatorioImagem;
                    // The grouped slip prints as one image, with at most one invoice report.
                    impressaoParametro.BoletosImagem = new List<MemoryStream>() { boletoImagem.Value };
                }
                impressaoParametro.Impressora = !string.IsNullOrEmpty(parametroCobranca?.ImpressoraDeBoleto) ? parametroCobranca.ImpressoraDeBoleto : empresaLocal.Impressora;
                impressaoParametro.NumeroCopiaBoletos = parametroCobranca?.NumeroCopiaBoleto ?? decimal.One.To<int>();

                //Imprimir boleto ou danfe ou ambos
                _todasAsImpressaoBoletoOuDanfe.Imprimir(impressaoParametro);

                using (var transacao = _controleDeTransacao.Crie())
                {
                    if (imprimirBoleto)
                    {
                        // The printed flag and history entry are written for the single grouped
                        // slip.
                        _todosOsBoletosDeCobranca.AtualizarBoletoComoImpresso(new List<int>() { boletoComNota.Key });
                        GerarHistoricoBoleto(new List<BoletoDeCobranca>() { boletoImagem.Key }, false, "Boleto Impresso");
                    }

                    // Each queued document is flagged individually, with its type converted
                    // through To<int>.
                    documentosOuParcelasParaImpressaoRelatorio.ForEach(d =>
                    {
                        _todosOsDocumentosDoSap.AtualizarComoDanfeImpresso(empresaLocal,
                            new IdDoDocumento
                            {
                                DocumentoId = d.DocumentoId,
                                TipoDoDocumento = d.TipoDeDocumentoEnum.To<int>()
                            });
                    });

                    transacao.Complete();
                }

                // Progress advances once per grouped slip, whatever number of documents it covers.
                _progressoContador++;
            }
        }
    }
}
