/*
 * Applies bank return (retorno) occurrences to boletos and prepares the data for their receivable
 * postings. Small helpers pick the currency and exchange rate, copy cost centers, choose posting,
 * document and due dates from the contract's TipoDataBaixaRetornoEnum, build the parcel list,
 * render the journal history text and resolve the branch and project code.
 * ProcessarOutrasOcorrencias walks the non-payment occurrences, updates each matching boleto,
 * writes boleto history and collects the occurrences. It then saves them all in one transaction
 * after the loop. A failing occurrence is counted and rethrown unless ChamadoPeloServico is set.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using MeldeVel.Dominio.Sbo;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Templates;
using static MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal;
using System.Data;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Returns whether the receivable must be treated as foreign currency and sets taxaMoeda.
        /// When the contract allows foreign-currency boletos, the partner has no currency, or the
        /// partner's currency equals the boleto's, the boleto's own rate and the incoming flag are
        /// kept. Otherwise the receivable switches to the partner's currency and the result is
        /// always true.
        /// </summary>
        private static bool MudarMoedaEstrageiraSeNecessario(RetornoCobrancaOcorrencia ocorrencia,
            BoletoDeCobranca boletoDeCobranca,
            ContratoBancario contratoBancario,
            Parceiro parceiroDaCobranca,
            ContaReceber contasAReceber,
            List<TaxaDeCambio> taxasDeCambio,
            bool ehMoedaEstrageira,
            out decimal taxaMoeda)
        {
            // TrimStart('#') makes a currency made only of '#' characters count as empty. For
            // example "##" becomes "", so the boleto's rate is kept.
            if (contratoBancario.PermtirGerarBoletoEmMoedaExtrangeira
                || string.IsNullOrEmpty(parceiroDaCobranca.Moeda?.TrimStart('#'))
                || parceiroDaCobranca.Moeda == boletoDeCobranca.MoedaDoBoleto)
            {
                taxaMoeda = boletoDeCobranca.TaxaMoeda;
                return ehMoedaEstrageira;
            }

            contasAReceber.Moeda = parceiroDaCobranca.Moeda;
                
            // The rate is matched on exact equality of DataTaxa with DataCredito, so a time part
            // on either side prevents a match. With no match the rate written to the receivable
            // and returned is zero.
            var taxaDeCambio = taxasDeCambio.FirstOrDefault(x => x.Moeda == parceiroDaCobranca.Moeda && x.DataTaxa == ocorrencia.DataCredito);
            contasAReceber.TaxaMoeda = taxaMoeda = taxaDeCambio?.Taxa ?? decimal.Zero;

            return true;
        }

        /// <summary>
        /// Copies each filled return cost center onto the journal line and adds one to
        /// precisaAtualizar per copied value, from 0 to 5 per call, so the caller can tell whether
        /// the line changed. The check is IsNullOrEmpty, so whitespace-only values are copied here
        /// but skipped by PreecheerCentroDeCustoDaNota. Empty values leave the line's existing cost
        /// center untouched.
        /// </summary>
        private static void PreencherCentroDeCustoLancamentoLinha(RetornoCobranca retornoCobranca, LancamentoContabilLinha linha,  ref int precisaAtualizar)
        {
            if (!string.IsNullOrEmpty(retornoCobranca.CentroDeLucro))
            {
                linha.CentroDeCusto = retornoCobranca.CentroDeLucro;
                precisaAtualizar++;
            }

            if (!string.IsNullOrEmpty(retornoCobranca.CentroDeLucro2))
            {
                linha.CentroDeCusto2 = retornoCobranca.CentroDeLucro2;
                precisaAtualizar++;
            }

            if (!string.IsNullOrEmpty(retornoCobranca.CentroDeLucro3))
            {
                linha.CentroDeCusto3 = retornoCobranca.CentroDeLucro3;
                precisaAtualizar++;
            }

            if (!string.IsNullOrEmpty(retornoCobranca.CentroDeLucro4))
            {
                linha.CentroDeCusto4 = retornoCobranca.CentroDeLucro4;
                precisaAtualizar++;
            }

            // Early return for the fifth center; it has the same effect as the if blocks above.
            if (string.IsNullOrEmpty(retornoCobranca.CentroDeLucro5)) return;
            linha.CentroDeCusto5 = retornoCobranca.CentroDeLucro5;
            precisaAtualizar++;
        }

        private void PreecheerCentroDeCustoDaNota(ContaReceber contaReceber, RetornoCobranca retornoCobranca)
        {
            // Does nothing unless the return has cost centers enabled. Blank or whitespace values
            // keep whatever the receivable already had.
            if (!retornoCobranca.HabilitaCentroCusto) return;

            if (!string.IsNullOrWhiteSpace(retornoCobranca.CentroDeLucro))
                contaReceber.CentroDeCusto = retornoCobranca.CentroDeLucro;

            if (!string.IsNullOrWhiteSpace(retornoCobranca.CentroDeLucro2))
                contaReceber.CentroDeCusto2 = retornoCobranca.CentroDeLucro2;

            if (!string.IsNullOrWhiteSpace(retornoCobranca.CentroDeLucro3))
                contaReceber.CentroDeCusto3 = retornoCobranca.CentroDeLucro3;

            if (!string.IsNullOrWhiteSpace(retornoCobranca.CentroDeLucro4))
                contaReceber.CentroDeCusto4 = retornoCobranca.CentroDeLucro4;

            if (!string.IsNullOrWhiteSpace(retornoCobranca.CentroDeLucro5))
                contaReceber.CentroDeCusto5 = retornoCobranca.CentroDeLucro5;
        }

        /// <summary>
        /// Posting date of the receivable. Only DataDoCredito and DataCreditoEDataVencimento use
        /// the credit date, and a credit date of DateTime.MinValue (unset) falls back to the
        /// occurrence date. For example, with DataOcorrenciaEDataCredito, occurrence date D and
        /// credit date D+2, the posting is D, the document date D+2 and the due date D.
        /// </summary>
        private DateTime ObterDataDeLancamentoContasReceber(RetornoCobrancaOcorrencia ocorrencia,
            ContratoBancario contratoBancario)
        {
            switch (contratoBancario.TipoDataBaixaRetornoEnum)
            {
                case TipoDataBaixaRetornoEnum.DataDaOcorrencia:
                    return ocorrencia.DataOcorrencia;
                case TipoDataBaixaRetornoEnum.DataDoCredito:
                case TipoDataBaixaRetornoEnum.DataCreditoEDataVencimento:
                    return ocorrencia.DataCredito == DateTime.MinValue ? ocorrencia.DataOcorrencia : ocorrencia.DataCredito.To<DateTime>();
                case TipoDataBaixaRetornoEnum.DataOcorrenciaEDataCredito:
                    return ocorrencia.DataOcorrencia;
                default:
                    return ocorrencia.DataOcorrencia;
            }
        }

        /// <summary>
        /// Document date. Unlike the posting date, DataOcorrenciaEDataCredito also uses the credit
        /// date here, with the same MinValue fallback to the occurrence date.
        /// </summary>
        private DateTime ObterDataDoDocumentoContasReceber(RetornoCobrancaOcorrencia ocorrencia,
            ContratoBancario contratoBancario)
        {
            switch (contratoBancario.TipoDataBaixaRetornoEnum)
            {
                case TipoDataBaixaRetornoEnum.DataDaOcorrencia:
                    return ocorrencia.DataOcorrencia;
                case TipoDataBaixaRetornoEnum.DataDoCredito:
                case TipoDataBaixaRetornoEnum.DataCreditoEDataVencimento:
                    return ocorrencia.DataCredito == DateTime.MinValue ? ocorrencia.DataOcorrencia : ocorrencia.DataCredito.To<DateTime>();
                case TipoDataBaixaRetornoEnum.DataOcorrenciaEDataCredito:
                    return ocorrencia.DataCredito == DateTime.MinValue ? ocorrencia.DataOcorrencia : ocorrencia.DataCredito.To<DateTime>();
                default:
                    return ocorrencia.DataOcorrencia;
            }
        }

        /// <summary>
        /// Due date. DataCreditoEDataVencimento returns the boleto's own due date rather than a
        /// date from the occurrence. DataDoCredito falls back to the occurrence date when the
        /// credit date is MinValue.
        /// </summary>
        private DateTime ObterDataDeVencimentoContasReceber(RetornoCobrancaOcorrencia ocorrencia,
            ContratoBancario contratoBancario, BoletoDeCobranca boletoDeCobranca)
        {
            switch (contratoBancario.TipoDataBaixaRetornoEnum)
            {
                case TipoDataBaixaRetornoEnum.DataDaOcorrencia:
                    return ocorrencia.DataOcorrencia;
                case TipoDataBaixaRetornoEnum.DataDoCredito:
                    return ocorrencia.DataCredito == DateTime.MinValue ? ocorrencia.DataOcorrencia : ocorrencia.DataCredito.To<DateTime>();
                case TipoDataBaixaRetornoEnum.DataOcorrenciaEDataCredito:
                    return ocorrencia.DataOcorrencia;
                case TipoDataBaixaRetornoEnum.DataCreditoEDataVencimento:
                    return boletoDeCobranca.DataVencimento;
                default:
                    return ocorrencia.DataOcorrencia;
            }
        }

        /// <summary>
        /// For grouped boletos, returns the pre-loaded parcels whose BoletoId equals the boleto's
        /// Codigo; the list can be empty. Otherwise it builds one parcel from the boleto's own
        /// fields, so callers always iterate a list either way.
        /// </summary>
        private List<BoletoDeCobrancaParcela> ObterParcelasDoBoleto(BoletoDeCobranca boletoDeCobranca,
            List<BoletoDeCobrancaParcela> parcelasBoletosAgrupados)
        {
            if (boletoDeCobranca.ParcelasAgrupadas)
                return parcelasBoletosAgrupados
                    .Where(b => b.BoletoId == boletoDeCobranca.Codigo).ToList();

            var parcela = new BoletoDeCobrancaParcela
            {
                Parcela = boletoDeCobranca.ParcelaId,
                DocumentoId = boletoDeCobranca.DocumentoId,
                ValorDoDesconto = boletoDeCobranca.DescontoFinanceiro,
                ValorDeJuros = boletoDeCobranca.JurosPorAtraso,
                SerialNota = boletoDeCobranca.SerialDaNf,
                TipoDocumento = boletoDeCobranca.TipoDeDocumento,
                ValorDoDocumento = boletoDeCobranca.ValorDocumento,
                ValorDaParcela = boletoDeCobranca.ValorDaParcela,
                ValorImpostoRetidoPagamento = boletoDeCobranca.ImpostoRetinoNoPagamento,
                EmpresaId = boletoDeCobranca.EmpresaId,
            };

            return new List<BoletoDeCobrancaParcela>() { parcela };
        }

        /// <summary>
        /// Builds the journal history. Standalone (avulso) boletos always get an empty string.
        /// Other boletos render the contract's ObservacaoDoDiario template and fall back to
        /// historicoDoLancamento when the result is blank. The length is then capped at the limit
        /// for the detected SAP level.
        /// </summary>
        private string ObterHistoricoParaLancamento(string historicoDoLancamento,
            BoletoDeCobranca boletoDeCobranca,
            ContratoBancario contratoBancario,
            List<DocumentoDoSap> documentoDoSaps,
            RetornoCobranca retornoCobranca = null)
        {
            var historico = string.Empty;
            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso)
                return historico;

            // A missing return is replaced by an empty one so the observation fields can still be
            // filled.
            retornoCobranca = retornoCobranca ?? new RetornoCobranca();

            DocumentoDoSap documentoDoSap;
            // Ungrouped boletos that are not journal-entry (LCM) documents use the loaded SAP
            // document with the same id and object type; this can be null if none was loaded.
            // Grouped or LCM boletos get a document synthesized from the boleto's partner data
            // instead.
            if (boletoDeCobranca.TipoDeDocumento != _tipoDeObjetoLcm && !boletoDeCobranca.ParcelasAgrupadas)
            {
                documentoDoSap = documentoDoSaps.FirstOrDefault(x =>
                    x.DocumentoId == boletoDeCobranca.DocumentoId &&
                    x.DocumentoTipo == boletoDeCobranca.TipoDoObjetoDoSap);
            }
            else
            {
                documentoDoSap = new DocumentoDoSap
                {
                    ParceiroCodigo = boletoDeCobranca.ParceiroCodigo,
                    ParceiroNome = boletoDeCobranca.ParceiroNome ?? " ",
                    NumeroSerial = !string.IsNullOrEmpty(boletoDeCobranca.SerialDaNf?.Trim()) ? Convert.ToInt32(boletoDeCobranca.SerialDaNf) : 0,
                    DocumentoId = boletoDeCobranca.DocumentoId,
                };
            }

            var camposDaObs =
                ObterCamposParaObservacaoNoDiario(documentoDoSap, retornoCobranca,
                    boletoDeCobranca);

            var template =
                _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(
                    contratoBancario.ObservacaoDoDiario ?? "", null);

            historico = _todasAsTemplateDeString.ObterTemplateDaString(camposDaObs, template);

            if (string.IsNullOrWhiteSpace(historico))
                historico = historicoDoLancamento;

            var maximo = _ehSap10OuSuperior ? TamanhoHistoricoSap10 : TamanhoHistoricoSap93;

            // Only the _ehSap10OuSuperior path trims before truncating. The other path keeps
            // leading and trailing spaces, and they count toward the limit.
            return _ehSap10OuSuperior ? historico.Trim().MaxLength(maximo) : historico.MaxLength(maximo);
        }

        private int ObterFilialId(EmpresaLocal empresaLocal, EmpresaLocal empresaDoBoleto)
        {
            // Uses the local company's branch when the boleto belongs to that company. Otherwise
            // it uses the branch of the boleto's company.
            return empresaLocal.Codigo == empresaDoBoleto.Codigo ? empresaLocal.CodigoDaFilial : empresaDoBoleto.CodigoDaFilial;
        }

        /// <summary>
        /// Resolves the project code from the general configuration. Non-avulso boletos of LCM type
        /// get an empty string, and boletos with an unsupported object type throw in
        /// ValidaTipoDeDocumento. Contract origin uses the contract's project and parcel origin
        /// uses the matching SAP document's project, which may be null. Any other origin leaves the
        /// value empty.
        /// </summary>
        private string ObterCodigoDoProjeto(EmpresaLocal empresaLocalDoBoleto, BoletoDeCobranca boletoDeCobranca, ContratoBancario contratoBancario, List<DocumentoDoSap> documentosDoSap, bool validaTaxLogon = true)
        {
            var configuracao = _servicoDeConfiguracoesGerais.Obter();
            var codigoDoProjeto = string.Empty;
            if (boletoDeCobranca.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.BoletoAvulso &&
                !ValidaTipoDeDocumento((ObjetoDeDocumentoEnum)boletoDeCobranca.TipoDoObjetoDoSap)) 
                return codigoDoProjeto;

            switch (configuracao.ProjetoOrigemEnum)
            {
                case OrigemDoProjetoEnum.OrigemContrato:
                    codigoDoProjeto = contratoBancario.Projeto;
                    break;
                case OrigemDoProjetoEnum.OrigemParcela:
                    var documentoDoSap = documentosDoSap.FirstOrDefault(x =>
                        x.DocumentoId == boletoDeCobranca.DocumentoId &&
                        x.DocumentoTipo == boletoDeCobranca.TipoDoObjetoDoSap);
                    codigoDoProjeto = documentoDoSap?.Projeto;
                    break;
            }

            // The TaxOne mapping runs only with UsarTaxLogon on, parcel origin and validaTaxLogon
            // true; in every other case the code found above is returned as is.
            if (!configuracao.UsarTaxLogon || configuracao.ProjetoOrigemEnum != OrigemDoProjetoEnum.OrigemParcela || !validaTaxLogon)
                return codigoDoProjeto;

            var taxLogon = _todasAsTaxOneEntidade.ObterPor(empresaLocalDoBoleto.BancoDeDados);

            // First finds the Matriz of the entry carrying this project, then returns the project
            // of the first entry with that Matriz. So the result is the first project listed under
            // the same matrix, not necessarily the input. With no matching project, idsDaMatriz is
            // null and the second lookup matches entries whose Matriz is null.
            var idsDaMatriz = taxLogon.FirstOrDefault(e => e.Projeto == codigoDoProjeto)?.Matriz;

            var projetoTaxOne = taxLogon.FirstOrDefault(e => e.Matriz == idsDaMatriz);
            codigoDoProjeto = projetoTaxOne?.Projeto;

            return codigoDoProjeto;
        }

        /// <summary>
        /// Returns false for the LCM object type, so no project is taken from it. Returns true for
        /// any other defined type, and throws with a user-facing message for undefined values or
        /// oNone.
        /// </summary>
        private bool ValidaTipoDeDocumento(ObjetoDeDocumentoEnum tipoDeDocumento)
        {
            if (tipoDeDocumento.To<int>() == _tipoDeObjetoLcm)
            {
                return false;
            }
            
            if (!Enum.IsDefined(typeof(ObjetoDeDocumentoEnum), tipoDeDocumento) || tipoDeDocumento == ObjetoDeDocumentoEnum.oNone)
                throw new Exception($"Existem boletos identificados com tipo de documento de origem [{tipoDeDocumento.To<int>()}] incompatível com o Add-on!");

            return true;
        }

        /// <summary>
        /// Handles the return's non-payment occurrences and returns how many failed. Unidentified
        /// occurrences and those with a Divergencia are only marked processed; identified ones
        /// update their boleto. Every occurrence, successful or failed, is saved together in the
        /// transaction at the end.
        /// </summary>
        private int ProcessarOutrasOcorrencias(RetornoCobranca retornoCobranca,
            ContratoBancario contratoBancario,
            List<BoletoDeCobranca> boletosDasOcorrencias,
            Action<int, int, string> barraDeProgresso,
            IContaCorrenteCobranca contaCorrente = null)
        {
            var outrasOcorrencias = ObterListaDeOutrasOcorrenciasDoRetorno(retornoCobranca);
            int falhas = 0;
            var count = 0;

            // With no occurrences nothing is reported or saved, and zero failures are returned.
            if (!outrasOcorrencias.Any()) return falhas;

            var mensagem = "Iniciando procedimento de geração de lançamentos bancarios!";
            barraDeProgresso?.Invoke(count, outrasOcorrencias.Count, mensagem);

            var boletosIds = outrasOcorrencias.Select(b => b.BoletoId).ToList();
            var boletos = boletosDasOcorrencias.Where(b =>
                boletosIds.Contains(b.Codigo)).ToList();
            var processados = new List<RetornoCobrancaOcorrencia>();
            var ocorrenciasParaGravar = new List<RetornoCobrancaOcorrencia>();
            // Above this count, progress is reported only every limit-th occurrence instead of
            // once per occurrence. For example, with a limit of 50 and 200 occurrences, updates
            // appear at 50, 100, 150 and 200.
            var limiteAtualizacaoDaBarraDeProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var ocorrencia in outrasOcorrencias)
            {
                ocorrencia.LogDoProcessamento = "";
                // The copy is taken before any change. On failure, the saved record is the
                // pre-change state plus the error message rather than a half-updated occurrence.
                var deepCloneOcorrencia = ocorrencia.Copy();
                try
                {
                    count++;
                    if (ocorrencia.Identificado)
                    {
                        var boleto = boletos.FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId);
                        if (outrasOcorrencias.Count > limiteAtualizacaoDaBarraDeProgresso)
                        {
                            if (count % limiteAtualizacaoDaBarraDeProgresso == 0)
                            {
                                mensagem = $"Ocorrências Processadas {count} de {outrasOcorrencias.Count}";
                                barraDeProgresso?.Invoke(count, outrasOcorrencias.Count, mensagem);
                            }
                        }
                        else
                        {
                            mensagem = "Processando Ocorrência do Nosso Número [" + boleto?.NossoNumero + "]";
                            barraDeProgresso?.Invoke(count, outrasOcorrencias.Count, mensagem);
                        }

                        // An identified occurrence whose boleto was not among the loaded ones is
                        // rejected and still saved as processed, with the reason in both
                        // Divergencia and the log.
                        if (boleto == null)
                        {
                            ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                            ocorrencia.Divergencia = $"Boleto de Código [{ocorrencia.BoletoId}] do parceiro [{ocorrencia.ParceiroCodigo} - {ocorrencia.ParceiroNome}] não foi encontrado!";
                            ocorrencia.Processado = true;
                            ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                            ocorrenciasParaGravar.Add(ocorrencia);
                            continue;
                        }

                        if (ocorrencia.CancelarAbatimento)
                        {
                            boleto.ValorDeAbatimento = decimal.Zero;
                        }

                        // For occurrence code "4" the occurrence's bank account is stored on the
                        // boleto as its linked return account.
                        if (ocorrencia.OcorrenciaCodigo == "4")
                        {
                            boleto.ContaVinculadaRetorno = ocorrencia.ContaBancaria;
                        }

                        var descricao = $"Processamento do Retorno Nº {retornoCobranca.Codigo}";

                        if (string.IsNullOrEmpty(ocorrencia.Divergencia))
                        {
                            // Cancellations on vendor layouts skip every other update and only
                            // cancel the boleto when it is still open or overdue.
                            if (ocorrencia.StatusEnum == StatusDeBoletoEnum.Cancelado && _servicoDeContratoBancario.EhLayoutVendor(contratoBancario.BancoNumero, contratoBancario.LayoutDeRemessa))
                            {
                                CancelarTituloVendorSeNecessario(ocorrencia, boleto);
                                ocorrencia.Processado = true;
                                ocorrenciasParaGravar.Add(ocorrencia);
                                continue;
                            }

                            // The NaoAlterar values mean "leave as is". A situation is also left
                            // alone when the boleto's situation was set manually.
                            if (ocorrencia.StatusEnum != StatusDeBoletoEnum.NaoAlterar)
                                boleto.Status = ocorrencia.Status;

                            if (ocorrencia.ModalidadeEnum != ModalidadeDeBoletoEnum.NaoAlterar)
                                boleto.ModalidadeEnum = ocorrencia.ModalidadeEnum;

                            if (ocorrencia.Situacao != _todasAsBoletoDeCobrancaSituacao.SituacaoPadraoNaoAlterar.Id &&
                                !boleto.SituacaoManual)
                                boleto.Situacao = ocorrencia.Situacao;

                            // Registration data such as nosso número, digitable line, PIX, due
                            // date and notary write-off are refreshed only for non-debit layouts
                            // and for statuses other than cancelled, settled or written off.
                            if (!contratoBancario.LayoutDeRetorno.ToUpper().Contains(SufixoLayoutDebito) && 
                                ocorrencia.StatusEnum != StatusDeBoletoEnum.Cancelado && 
                                ocorrencia.StatusEnum != StatusDeBoletoEnum.Liquidado && 
                                ocorrencia.StatusEnum != StatusDeBoletoEnum.Baixado)
                            {
                                AtualizaNossoNumeroNoBoletoSeNecessario(contratoBancario, ocorrencia, boleto);
                                AtualizaNossoNumeroCorrespondenteNoBoletoSeNecessario(ocorrencia, boleto);
                                AtualizaDadosCobrancaSeNecessario(ocorrencia, boleto, contratoBancario);
                                AtualizaLinhaDigitavelNoBoletoSeNecessario(contratoBancario, boleto, contaCorrente,
                                    ocorrencia);
                                AtualizaDadosPixSeNecessario(ocorrencia, boleto);
                                AtualizaDataVencimentoNoBoletoSeNecessario(ocorrencia, boleto);
                                AtualizaBaixaEmCartorioNoBoletoSeNecessario(ocorrencia, boleto);
                            } 
                                
                            // A notary-expense occurrence creates its own journal entry. Its code
                            // is stored both on the boleto as CodigoDoContasReceber and on the
                            // occurrence before the history is written with the extra arguments
                            // true and 30.
                            if (ocorrencia.StatusEnum == StatusDeBoletoEnum.DespesaCartorio)
                            {
                                var empresaLocal = _empresasLocal.FirstOrDefault(f => f.Codigo == boleto.EmpresaId);
                                descricao = $"Retorno Bancário {retornoCobranca.Codigo} - Despesas com Cartório";
                                var lcmcodigo = PrepararEGravarLcmDespesaEmCartorio(empresaLocal, ocorrencia, contratoBancario, descricao);
                                boleto.CodigoDoContasReceber = lcmcodigo;
                                ocorrencia.CodigoLcmDespesasCartorio = lcmcodigo;
                                AtualizaCodigoLcmCartorioNoBoletoSeNecessario(ocorrencia, boleto);
                                GravarHistoricoDoBoletoEAtualizarBoleto(boleto, descricao, ObterDescricaoDaOcorrencia(ocorrencia), true, 30);
                            }
                            else
                            {
                                GravarHistoricoDoBoletoEAtualizarBoleto(boleto, descricao, ObterDescricaoDaOcorrencia(ocorrencia), false,0);
                            }
                        }
                    }

                    // Reached also for unidentified occurrences and for those with a divergence,
                    // so they are saved as processed without touching any boleto.
                    ocorrencia.Processado = true;
                    ocorrenciasParaGravar.Add(ocorrencia);
                }
                catch (Exception e)
                {
                    deepCloneOcorrencia.LogDoProcessamento = e.Message;
                    falhas++;
                    processados.Add(deepCloneOcorrencia);
                    // When not called by the service, the rethrow ends the loop before the
                    // transaction below, so nothing from this call is saved here.
                    if (!ChamadoPeloServico) throw;
                }
            }

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Failed copies are appended after the successful occurrences and saved in the
                // same transaction.
                ocorrenciasParaGravar.AddRange(processados);
                AtualizarOcorrencias(ocorrenciasParaGravar);
                transacao.Complete();
            }

            return falhas;
        }
        
        private void CancelarTituloVendorSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boleto)
        {
            // Only boletos still open or overdue are cancelled. Any other status leaves the boleto
            // as it is, although the caller still marks the occurrence processed.
            if (boleto.StatusEnum != StatusDeBoletoEnum.Vencido && boleto.StatusEnum != StatusDeBoletoEnum.Aberto) 
                return;

            // The cancellation history is the description of the first motive, or a fixed text
            // when there are no motives.
            var historicoDoCancelamento = ocorrencia.Motivos?.FirstOrDefault()?.Descricao ?? "Cancelamento via retorno";
            _servicoDeBoletoDeCobranca.CancelarBoletos(new List<BoletoDeCobranca> { boleto }, historicoDoCancelamento);
        }
    }
}
