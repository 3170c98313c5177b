/*
 * Builds bank collection slips for a batch of documents or installments and can then combine them
 * into grouped slips. GerarBoletoAgrupado first sets the shared ChamadoPeloServico flag. It then
 * loads companies, contracts, collection parameters, SAP installments, partners and SAP documents
 * once for the whole batch, and passes each document with those lookups to a per-document
 * overload. A failing document is recorded as a DocumentoExcessao, and the batch only goes on past
 * it when a progress callback is given or the call comes from the service. ObterBoletosAgrupados
 * partitions the resulting slips by keys chosen from the call flags and _configuracaoGeral, and
 * ObterBoletoAgrupado turns each partition into one slip.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Throws when a document may not yet get a slip because its invoice is not authorized or
        /// its PDF is missing; returning normally means generation may go ahead. The outcome
        /// depends on ChamadoPeloServico, so that flag must already hold the current call's value.
        /// </summary>
        private void ValidaStatusDoDocumentoParaGeracaoDoBoleto(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal)
        {
            // A negative SequenciaId skips every check below.
            if (documentoOuParcela.SequenciaId < 0)
                return;

            // Checks only apply when the company generates slips after invoice authorization, uses
            // at least one of the three invoice integrations, and the call is not from the
            // service.
            if (!empresaLocal.GerarBoletoAposAutorizacaoNf || (!empresaLocal.UsaTaxNfe && !empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro) || ChamadoPeloServico)
                return;

            // Models 21 and 22 are compared in upper case against the model lists and are blocked
            // until their PDF has been generated.
            if((_servicoDeDanfeXml.ModeloNf21.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) || _servicoDeDanfeXml.ModeloNf22.Contains(documentoOuParcela.ModeloDaNota?.ToUpper())) && !documentoOuParcela.PdfModelo2122Gerado)
            {
                throw new Exception($"Geração de boleto não autorizada para o Documento [{documentoOuParcela.DocumentoId}] de Modelo [{documentoOuParcela.ModeloDaNota}] por que a nota não foi autorizada/gerado pdf");
            }

            // Any other model outside the NF-e and NFS-e lists passes without a status check.
            var ehNfeouNfse = (_servicoDeDanfeXml.ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) || _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()));
            if (!ehNfeouNfse)
                return;

            // NFS-e models are labelled "NFS-E" and everything else reaching here "NF-E"; the
            // label is passed to both validators.
            var tipoDoDocumento = _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()) ? "NFS-E" : "NF-E"; 
            // The NF-e validation runs only when the NFS-e validation returns false.
            if (!_servicoDeDanfeXml.ValidarStatusParaNfse(documentoOuParcela, empresaLocal, tipoDoDocumento))
                _servicoDeDanfeXml.ValidarStatusParaNfe(documentoOuParcela, empresaLocal, tipoDoDocumento);
        }

        /// <summary>
        /// Returns the slips (grouped when agrupado is true) plus one exception entry per document
        /// that failed. When contratoId names a contract, that contract is used for every document;
        /// otherwise contracts are looked up per company.
        /// </summary>
        public Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> GerarBoletoAgrupado(List<DocumentoOuParcela> documentos,
                                                                                      EmpresaLocal empresaLocal,
                                                                                      decimal descontoDoBoleto = 0,
                                                                                      decimal multaDoBoleto = 0,
                                                                                      decimal jurosDoBoleto = 0,
                                                                                      DateTime dataDeVencimento = default(DateTime),
                                                                                      bool agrupado = false,
                                                                                      bool agrupadoPorData = false,
                                                                                      int contratoId = 0,
                                                                                      bool geradoPeloServico = false,
                                                                                      Action<int, int, string> barraProgresso = null,
                                                                                      bool preencherCombo = false)
        {
            // Stored on the instance so the helpers called below see whether this run comes from
            // the service.
            ChamadoPeloServico = geradoPeloServico;

            var boletoList = new List<BoletoDeCobranca>();
            var documentoExcessaoList = new List<DocumentoExcessao>();

            var contratoBancario = _servicoDeContratoBancario.ObterPor(contratoId, true, false);
            // Only companies whose FilialId appears on the documents are loaded, from the database
            // of the given company.
            var empresaLocalList = ObterEmpresasDosDocumentos(documentos, empresaLocal);

            // The license check runs only for interactive calls and covers every branch referenced
            // by the batch.
            if (!this.ChamadoPeloServico)
                _validadorDeLicenca.VerificarLicenciamento(empresaLocalList.Select(q => 
                new EmpresaLicenciamento()
                {
                     CodigoDaFilial = q.CodigoDaFilial,
                     BancoDeDados = q.BancoDeDados
                }).ToList()); 
            
            // With a fixed contract the per-company list stays empty, and the fixed contract is
            // passed separately to each document.
            var contratoBancarioList = contratoBancario == null ? ObterContratoDasEmpresas(empresaLocalList) : new List<ContratoBancario>();
            // Parameters are fetched for all involved companies at once and are tied to the
            // connected user name.
            var parametrosList = _servicoDeParametroDeCobranca.ObterPor(empresaLocalList.Select(x => x.Codigo).ToList(), _usuarioConectado.UserName);
            // These three lookups run once for the whole batch, so each document is matched
            // against lists already in memory.
            var parcelaDoDocumentoSapList = ObterParcelasDosDocumentosDoSap(documentos, empresaLocal);
            var parceirosList = ObterParceirosDosDocumentos(documentos, empresaLocal);
            var documentoDoSapList = ObterDocumentosDoSap(documentos, empresaLocal);

            int atual = 0;
            var limite = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var total = documentos.Count;

            foreach (var documento in documentos)
            {
                // Null when the partner was not found; the null is passed on to the per-document
                // overload.
                var parceiro = parceirosList.FirstOrDefault(x => x.Codigo == documento.ParceiroCodigo);

                atual++;
                // Large batches report progress only every limite documents; small batches report
                // every document. For example, with limite 50 and 120 documents, reports happen at
                // 50 and 100.
                if (total > limite)
                {
                    // Because atual counts from 1, the last partial block (101 to 120 in that
                    // example) is never reported here.
                    if (atual % limite == 0)
                    {
                        var mensagemDeProgresso = $"Aguarde... Boletos agrupados preparados {atual} de {total}";
                        barraProgresso?.Invoke(atual, total, mensagemDeProgresso);
                    }
                }
                else
                {
                    // Small batches show the document type description, id and serial so the user
                    // sees which document is being prepared.
                    var msgDoBoleto =
                        $"Preparando os boletos agrupados do documento {documento.TipoDeDocumentoEnum.GetDescription()} - {documento.DocumentoId} - {documento.SerialDaNota}";
                    barraProgresso?.Invoke(atual, total, msgDoBoleto);
                }

                try
                {
                    // The per-document overload may return several slips, for example one per
                    // installment, so all of them are appended.
                    var boletoDeCobrancaList = GerarBoletoAgrupado(empresaLocalList, documento, parametrosList,
                        contratoBancarioList, parcelaDoDocumentoSapList,
                        documentoDoSapList, parceiro, descontoDoBoleto,
                        multaDoBoleto, jurosDoBoleto,
                        dataDeVencimento, contratoBancario);

                    boletoList.AddRange(boletoDeCobrancaList);
                }
                catch (Exception e)
                {
                    // The failure is kept with its document so the caller can list what was not
                    // generated.
                    var documentoExcessao = ObterDocumentoExcessao(documento, e);
                    documentoExcessaoList.Add(documentoExcessao);
                    // An interactive call without a progress bar rethrows the first failure, which
                    // discards the slips built so far. In every other case the loop goes on to the
                    // next document.
                    if (barraProgresso == null && !ChamadoPeloServico)
                        throw;
                }
            }

            // Without agrupado the ungrouped list is returned as is, and agrupadoPorData is
            // ignored.
            var boletosAgrupados = agrupado
                                       ? ObterBoletosAgrupados(boletoList, agrupadoPorData, barraProgresso)
                                       : boletoList;

            PreencherComboBoletosAgrupados(preencherCombo, boletosAgrupados);

            // Item1 holds the slips and Item2 holds the failed documents; both lists may be empty.
            return new Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>>(boletosAgrupados, documentoExcessaoList);
        }

        /// <summary>
        /// Sets a "code - name" company label on each slip, only when requested and only when there
        /// are slips.
        /// </summary>
        private void PreencherComboBoletosAgrupados(bool preencherCombo, List<BoletoDeCobranca> boletosAgrupados)
        {
            if(preencherCombo == false)
                return;

            if(boletosAgrupados.Any() == false)
                return;

            // All companies are loaded once and matched in memory by EmpresaId.
            var empresas = _servicoDeEmpresaLocal.ObterTodas();

            boletosAgrupados.ForEach(boleto =>
                                     {
                                         var empresaLocal = empresas.FirstOrDefault(x => x.Codigo == boleto.EmpresaId);
                                         // When no company matches, both parts are null and the
                                         // label becomes " - ".
                                         boleto.EmpresaDescricao = $"{empresaLocal?.Codigo} - {empresaLocal?.NomeDaEmpresa}";
                                     });
        }

        private List<Parceiro> ObterParceirosDosDocumentos(List<DocumentoOuParcela> documentos, EmpresaLocal empresaLocal)
        {
            // Grouping by code removes duplicates so each partner is fetched once.
            var parceiroCodigoList = documentos.GroupBy(x =>x.ParceiroCodigo).Select(p => p.Key).ToList();
            // Partners are read from the database of the given company, even when documents come
            // from other branches.
            var parceiroList = _todosOsParceiros.ObterTodosPor(parceiroCodigoList, empresaLocal.BancoDeDados);
            return parceiroList;
        }

        /// <summary>
        /// Documents with FilialId zero or below add no company to the list.
        /// </summary>
        private List<EmpresaLocal> ObterEmpresasDosDocumentos(List<DocumentoOuParcela> documentos,
                                                              EmpresaLocal empresaLocal)
        {
            var codigoDasEmpresasList = 
                documentos.Where(x => x.FilialId > 0).GroupBy(x => x.FilialId).Select(x => x.Key).ToList();

            var filtroEmpresaLocal = new FiltroEmpresaLocal
                                         {
                                             CodigosDeFilial = codigoDasEmpresasList, 
                                             BancoDeDados = empresaLocal.BancoDeDados
                                         };
            var empresasLocaisList = _servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal);
            return empresasLocaisList;
        }

        /// <summary>
        /// Partitions the slips by a key built from the flags, and ObterBoletoAgrupado turns each
        /// partition into a single slip. Every branch returns, so exactly one key is used per call.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosAgrupados(List<BoletoDeCobranca> boletosDeCobrancas, bool agrupadoPorData, Action<int, int, string> barraProgresso = null)
        {
            // This is the same list instance the caller passed in; it is read here, not copied.
            var boletoList = boletosDeCobrancas;
            var listaBoletos = new List<BoletoDeCobranca>();
            int progressoAtual;

            if (agrupadoPorData)
            {
                // With slips from several branches allowed, EmpresaId is left out of the key. For
                // example, two slips for contract 1 and partner C1 due on the same day at
                // companies 10 and 20 become one slip here and two in the else branch.
                if(_configuracaoGeral.GerarBoletoAgrupadoDeMultiplasFiliais)
                {
                    // The constant "" members keep the anonymous type identical to the
                    // reassignments below. Without them the variable could not be reassigned, and
                    // with them those two fields do not split groups.
                    var grupoPorData = boletoList.GroupBy(c => new
                    {
                        c.ContratoId,
                        c.ParceiroCodigo,
                        c.DataVencimento,
                        BeneficiarioFinalCodigo = "",
                        NumeroDaFatura = ""
                    }).ToList();
                    
                    // With either flag on, the beneficiary and invoice number also split groups;
                    // both flags produce the same key.
                    if(_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
                    {
                        grupoPorData = boletoList.GroupBy(c => new
                        {
                            c.ContratoId,
                            c.ParceiroCodigo,
                            c.DataVencimento,
                            c.BeneficiarioFinalCodigo,
                            c.NumeroDaFatura
                        }).ToList();
                    }

                    if(_configuracaoGeral.GerarBoletoAgrupadoNumeroDaFatura)
                    {
                        grupoPorData = boletoList.GroupBy(c => new
                        {
                            c.ContratoId,
                            c.ParceiroCodigo,
                            c.DataVencimento,
                            c.BeneficiarioFinalCodigo,
                            c.NumeroDaFatura
                        }).ToList();
                    }

                    progressoAtual = 0;
                    // Progress reports one step per group, not per slip.
                    grupoPorData.ForEach(g =>
                    {
                        progressoAtual++;
                        barraProgresso?.Invoke(progressoAtual, grupoPorData.Count, $"Aguarde... agrupando os boletos do parceiro [{g.Key.ParceiroCodigo}] no vencimento [{g.Key.DataVencimento:dd/MM/yyyy}]");

                        var boleto = ObterBoletoAgrupado(g.ToList());
                        listaBoletos.Add(boleto);
                    });

                    return listaBoletos;
                }
                else
                {
                    // Per-branch grouping by date; the invoice-number setting plays no part in
                    // this branch.
                    var grupoPorFilialData = boletoList.GroupBy(c => new
                    {
                        c.ContratoId,
                        c.EmpresaId,
                        c.ParceiroCodigo,
                        c.DataVencimento,
                        BeneficiarioFinalCodigo = ""
                    }).ToList();
                    
                    // Only the consolidator setting makes the final beneficiary part of the key.
                    if(_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
                    {
                        grupoPorFilialData = boletoList.GroupBy(c => new
                        {
                            c.ContratoId,
                            c.EmpresaId,
                            c.ParceiroCodigo,
                            c.DataVencimento,
                            c.BeneficiarioFinalCodigo
                        }).ToList();
                    }

                    progressoAtual = 0;
                    grupoPorFilialData.ForEach(g =>
                    {
                        progressoAtual++;
                        barraProgresso?.Invoke(progressoAtual, grupoPorFilialData.Count, $"Aguarde... agrupando os boletos do parceiro [{g.Key.ParceiroCodigo}] no vencimento [{g.Key.DataVencimento:dd/MM/yyyy}] da empresa [{g.Key.EmpresaId}]");

                        var boleto = ObterBoletoAgrupado(g.ToList());
                        listaBoletos.Add(boleto);
                    });

                    return listaBoletos;
                }
            }
            else
            {
                // Without date grouping and with the invoice-number setting on, due date is
                // ignored and slips are joined per contract, branch, partner and invoice number.
                // The beneficiary is always blank here.
                if(_configuracaoGeral.GerarBoletoAgrupadoNumeroDaFatura)
                {
                    var grupoPorParceiroNumeroFatura = boletoList.GroupBy(c => new
                                                                                                 {
                                                                                                     c.ContratoId,
                                                                                                     c.EmpresaId,
                                                                                                     c.ParceiroCodigo,
                                                                                                     c.NumeroDaFatura,
                                                                                                     BeneficiarioFinalCodigo = ""
                                                                                                 }).ToList();
                    progressoAtual = 0;
                    grupoPorParceiroNumeroFatura.ForEach(g =>
                    {
                        progressoAtual++;
                        barraProgresso?.Invoke(progressoAtual, grupoPorParceiroNumeroFatura.Count, $"Aguarde... agrupando os boletos do parceiro [{g.Key.ParceiroCodigo}] número fatura [{g.Key.NumeroDaFatura}] da empresa [{g.Key.EmpresaId}]");

                        var boleto = ObterBoletoAgrupado(g.ToList());
                        listaBoletos.Add(boleto);
                    });

                    return listaBoletos;
                }
            }

            // Reached only when grouping is not by date and the invoice-number setting is off.
            if (_configuracaoGeral.GerarBoletoAgrupadoDeMultiplasFiliais)
            {
                // One slip per contract and partner across all branches, whatever the due date.
                var grupoPorParceiro = boletoList.GroupBy(c => new
                                                                   {
                                                                       c.ContratoId,
                                                                       c.ParceiroCodigo,
                                                                       BeneficiarioFinalCodigo = ""
                                                                   }).ToList();
                
                // As above, the consolidator setting adds the real beneficiary code to the key.
                if(_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
                {
                    grupoPorParceiro = boletoList.GroupBy(c => new
                    {
                        c.ContratoId,
                        c.ParceiroCodigo,
                        c.BeneficiarioFinalCodigo
                    }).ToList();
                }

                progressoAtual = 0;
                grupoPorParceiro.ForEach(g =>
                {
                    progressoAtual++;
                    barraProgresso?.Invoke(progressoAtual, grupoPorParceiro.Count, "Aguarde... agrupando os boletos do parceiro [" + g.Key.ParceiroCodigo + "] ");

                    var boleto = ObterBoletoAgrupado(g.ToList());
                    listaBoletos.Add(boleto);
                });

                return listaBoletos;
            }

            // Default case: one slip per contract, branch and partner, whatever the due date.
            var grupoPorParceiroFilial = boletoList.GroupBy(c => new
                                                                     {
                                                                         c.ContratoId,
                                                                         c.EmpresaId,
                                                                         c.ParceiroCodigo,
                                                                         BeneficiarioFinalCodigo = ""
                                                                     }).ToList();

            if(_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto)
            {
                grupoPorParceiroFilial = boletoList.GroupBy(c => new
                {
                    c.ContratoId,
                    c.EmpresaId,
                    c.ParceiroCodigo,
                    c.BeneficiarioFinalCodigo
                }).ToList();
            }

            progressoAtual = 0;
            grupoPorParceiroFilial.ForEach(g =>
            {
                progressoAtual++;
                // The message includes the branch because in this case partners are split per
                // company.
                barraProgresso?.Invoke(progressoAtual, grupoPorParceiroFilial.Count, $"Aguarde... agrupando os boletos do parceiro [{g.Key.ParceiroCodigo}] na empresa [{g.Key.EmpresaId}]");

                var boleto = ObterBoletoAgrupado(g.ToList());
                listaBoletos.Add(boleto);
            });

            return listaBoletos;
        }
    }
}
