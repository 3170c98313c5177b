/*
 * Runs a company credit-score query against a remote REST API for each pending credit-analysis
 * transaction and maps the answer onto that transaction's AnaliseCreditoScore.
 * ProcessarNoWebService builds the request body, copies connection settings into the communicator,
 * posts the request and hands the HTTP response to ConverteRetornoEmResposta. That method turns
 * the response into a success object, an error object or a plain string.
 * PreencherDadosDaRespostaScore then either records an error message on the transaction or runs
 * the parsed result through a fixed chain of Preencher helpers, each reading one section of the
 * JSON and writing to the shared score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
    /// <summary>
    /// Only the score query is implemented. The communication test and credentialing overrides
    /// throw, and ConverterRespostaRegistro passes the integration object through unchanged.
    /// </summary>
    public class ProcessamentoAdminCreditoOnlineSpcV3 : BaseAdminCreditoOnline
    {
        /// <summary>
        /// Name of the RetornoSucessoSpcApiV3 property that ConverteRetornoEmResposta fills through
        /// reflection with the raw JSON text. If that property is renamed, GetProperty returns
        /// null, the null-conditional call skips the assignment, and score.JsonDeRetorno is left
        /// unset without any error.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";

        /// <summary>
        /// Accepted label spellings for each payment-history category.
        /// ObterValorDoHistoricoDePagamento compares an indicator or detail nome against these with
        /// exact, case-sensitive string equality. A label that differs in accents, case or spacing
        /// therefore yields zero for its category, and new spellings only take effect once they are
        /// added to these lists.
        /// </summary>
        private readonly List<string> _propriedadeEmprestimo = new List<string> { "Empréstimos", "Empréstimo" };
        private readonly List<string> _propriedadeFinanciamentos = new List<string> { "Financiamentos", "Financiamento" };
        private readonly List<string> _propriedadeCartoesDeCredito = new List<string> { "Cartões de crédito", "Cartão de crédito", "Cartão crédito" };
        private readonly List<string> _propriedadeContasDeConsumo = new List<string> { "Contas de consumo" };
        private readonly List<string> _propriedadeConsorcio = new List<string> { "Consórcio" };
        private readonly List<string> _propriedadeOutros = new List<string> { "Outros", "Outras Operações" };

        /// <summary>
        /// Sets the API integration and the communicator that ConsultarRelatorio posts through to
        /// their V3 types.
        /// </summary>
        public ProcessamentoAdminCreditoOnlineSpcV3()
        {
            IntegracaoAdminCreditoOnlineApi = new IntegracaoAdminCreditoOnlineSpcApiV3();
            ComunicadorWebService = new IntegracaoAdminCreditoOnlineSpcComunicadorV3();
        }

        /// <summary>
        /// Only ConsultarScore is handled; any other process type throws with its description.
        /// Transactions are updated in place, so the returned object is the same collection that
        /// was read, now carrying scores or error messages. An exception thrown inside the loop is
        /// not caught here and stops the remaining transactions.
        /// </summary>
        internal protected override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarScore:
                    var transacoes = IntegracaoAdminCreditoOnline.TransacoesAnaliseCredito;

                    foreach (var transacao in transacoes)
                    {
                        var json = ObterJsonCorpoApi(transacao);
                        // The settings must be copied before ConsultarRelatorio posts, because the
                        // communicator sends the request with the token, base URI, keys and
                        // environment it is given here. The copy repeats for every transaction
                        // with the same values.
                        PreencherDadosParaComunicacao();
                        ConsultarRelatorio(transacao, json);
                    }

                    return transacoes;
                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Builds the POST body. The product code comes from ChaveAutenticacao3, and the consumer
        /// type is fixed to "J", which matches the company-only handling below: PessoaFisica is set
        /// false and only consumidorPessoaJuridica is read. The body also carries the payer's
        /// document with symbols removed and the optional input codes. A null CnpjCpf sends a null
        /// document.
        /// </summary>
        private object ObterJsonCorpoApi(TransacaoAnaliseCredito transacaoAnaliseCredito)
        {
            var cnpj = transacaoAnaliseCredito.Sacado.CnpjCpf?.RemovaSimbolos();

            return new JsonObject
            {
                { "codigoProduto", IntegracaoAdminCreditoOnline.ChaveAutenticacao3 },
                { "tipoConsumidor", "J" },
                { "documentoConsumidor", cnpj },
                { "codigoInsumoOpcional", ObterInsumosOpcionaisDaConsultaDeScore() }
            };
        }

        /// <summary>
        /// A new two-element array is built on each call, so requests never share one JsonArray
        /// instance. The codes travel unchanged in codigoInsumoOpcional.
        /// </summary>
        private static JsonArray ObterInsumosOpcionaisDaConsultaDeScore()
        {
            var opcionais = new JsonArray();
            opcionais.Add(5229);
            opcionais.Add(55);
            return opcionais;
        }

        /// <summary>
        /// Nothing is returned because both results and errors are written onto the transaction
        /// itself by PreencherDadosDaRespostaScore.
        /// </summary>
        private void ConsultarRelatorio(TransacaoAnaliseCredito transacaoAnaliseCredito, object objCorpo)
        {
            var respostaObj = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);
            var resposta = ConverteRetornoEmResposta(respostaObj);

            PreencherDadosDaRespostaScore(transacaoAnaliseCredito, resposta);
        }

        /// <summary>
        /// Dispatches on the runtime type produced by ConverteRetornoEmResposta. A success object
        /// fills the score. An error object adds "error - message"; for example, error 422 with
        /// message "invalid document" adds "422 - invalid document". Any other value is the string
        /// built for unlisted status codes and is added as is.
        /// </summary>
        private void PreencherDadosDaRespostaScore(TransacaoAnaliseCredito transacaoAnaliseCredito, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoSpcApiV3 retorno:
                    // The success path expects result.return_object.resultado and its
                    // consumidor.consumidorPessoaJuridica to be present, because several calls
                    // below read them without null checks.
                    var retornoObject = retorno.result.return_object.resultado;
                    var dataConsulta = DateTime.Now;

                    // An existing score on the transaction is reused. A second run on the same
                    // transaction therefore appends to its lists instead of starting from empty
                    // ones, while the scalar fields are overwritten.
                    var score = transacaoAnaliseCredito.Score ?? new AnaliseCreditoScore();
                    score.DataFundacao = retornoObject.consumidor.consumidorPessoaJuridica.dataFundacao.ConverteMileSegundosUtcZonaParaData();
                    score.DataConsulta = dataConsulta;
                    // The returned document and name are preferred; when they are empty, the payer
                    // data sent with the transaction is used instead.
                    score.ParceiroDocumento = ObterCpfCnpj(transacaoAnaliseCredito, retornoObject);
                    score.ParceiroNome = ObterNome(transacaoAnaliseCredito, retornoObject);
                    score.PessoaFisica = false;
                    score.ParceiroCodigo = transacaoAnaliseCredito.ParceiroCodigo;

                    // Order matters here. ParceiroNome must be set before PreecherEndereco, which
                    // copies it into each looked-up address as Responsavel. The four history
                    // helpers at the end each append to HistoricoDePagamentos in call order, and
                    // that order fixes the order of the rows.
                    PreencherDadosCadastro(retornoObject, score);
                    PreecherEndereco(retornoObject, score);
                    PreencherConsultas(retornoObject, score);
                    PreecherContato(retornoObject, score);
                    PreencherCnae(retornoObject, score);
                    PreecherEmpresas(retornoObject, score);
                    PreecherSocios(retornoObject, score);
                    PreecherParticipacoes(retornoObject, score);
                    PreencherProtesto(retornoObject, score);
                    PreencherDebitos(retornoObject, score);
                    PreencherChequesSemFundo(retornoObject, score);
                    PreencherAcoes(retornoObject, score);
                    PreencherPendenciasFinanceiras(retornoObject, score);
                    PreencherLimiteDeCredito(retornoObject, score);
                    PreencherPontuacaoDeScore(retornoObject, score);
                    PreencherCompromissosAtivos(retornoObject, score);
                    PreencherContratosAtivos(retornoObject, score);
                    PreencherPontualidadeDePagamentos(retornoObject, score);
                    PreencherVencimentosAbertos(retornoObject, score);

                    // Stores the raw response text that ConverteRetornoEmResposta placed on the
                    // success object through reflection.
                    score.JsonDeRetorno = retorno.JsonRetorno;

                    // This only matters when a new score was created above; for a reused score it
                    // reassigns the same instance.
                    transacaoAnaliseCredito.Score = score;
                    break;
                case RetornoErroSpcApiV3 retornoErro:
                    var errorMessage = retornoErro.result.error + " - " + retornoErro.result.message;
                    transacaoAnaliseCredito.ErrosProcessamento.Add(errorMessage);
                    break;
                default:
                    transacaoAnaliseCredito.ErrosProcessamento.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Builds a single summary row for active commitments. Indicators from every
        /// summarized-history entry that has compromissosAtivos are flattened into one list. Each
        /// category takes the value of the first indicator whose nome matches one of its labels.
        /// Example: indicators Empréstimo=1000 and Cartão crédito=250 give Emprestimos 1000,
        /// CartoesDeCredito 250 and zero for the other four categories. A repeated label in a later
        /// entry is ignored. When no indicators exist, no row is added.
        /// </summary>
        private void PreencherCompromissosAtivos(Resultado resultado, AnaliseCreditoScore score)
        {
            var compromissosAtivos = resultado.historicoPagamentoSumarizado?.detalheInsumoHistoricoPagamentoSumarizado?.Where(x => x.compromissosAtivos != null).SelectMany(x => x.compromissosAtivos.indicadores).ToList();

            if (compromissosAtivos == null || !compromissosAtivos.Any()) return;

            var analiseCredito = new AnaliseCreditoHistoricoDePagamento
            {
                Identificador = (int)IdentificadorHistoricoPagamentoEnum.CompromissosAtivos,
                IdentificadorEnum = IdentificadorHistoricoPagamentoEnum.CompromissosAtivos,
                Tipo = IdentificadorHistoricoPagamentoEnum.CompromissosAtivos.GetDescription(),
                Emprestimos = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeEmprestimo),
                Financiamentos = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeFinanciamentos),
                CartoesDeCredito = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeCartoesDeCredito),
                ContasDeConsumo = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeContasDeConsumo),
                Consorcio = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeConsorcio),
                OutrasOperacoes = ObterValorDoHistoricoDePagamento(compromissosAtivos, _propriedadeOutros)
            };

            score.HistoricoDePagamentos.Add(analiseCredito);
        }

        /// <summary>
        /// Lookup over top-level indicators. The first one whose nome exactly equals any of the
        /// labels wins, and no match gives zero, so a missing category and a real zero look the
        /// same.
        /// </summary>
        private decimal ObterValorDoHistoricoDePagamento(List<Indicadores> indicadores, List<string> propriedades)
        {
            var compromissoAtivo = indicadores.FirstOrDefault(x => propriedades.Contains(x.nome));
            return compromissoAtivo?.valor ?? decimal.Zero;
        }

        /// <summary>
        /// Unlike active commitments, each indicator becomes its own row. Tipo carries the
        /// indicator's nome, and the category values are looked up in that indicator's detalhes
        /// through the Detalhe overload. Two indicators give two rows with the same Identificador.
        /// </summary>
        private void PreencherContratosAtivos(Resultado resultado, AnaliseCreditoScore score)
        {
            var contratoAtivos = resultado.historicoPagamentoSumarizado?.detalheInsumoHistoricoPagamentoSumarizado?.Where(x => x.contratosAtivos != null).SelectMany(x => x.contratosAtivos.indicadores).ToList();

            if (contratoAtivos == null || !contratoAtivos.Any()) return;

            contratoAtivos.ForEach(contrato =>
            {
                var analiseCredito = new AnaliseCreditoHistoricoDePagamento
                {
                    Identificador = (int)IdentificadorHistoricoPagamentoEnum.ContratosAtivos,
                    IdentificadorEnum = IdentificadorHistoricoPagamentoEnum.ContratosAtivos,
                    Emprestimos = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeEmprestimo),
                    Financiamentos = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeFinanciamentos),
                    CartoesDeCredito = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeCartoesDeCredito),
                    ContasDeConsumo = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeContasDeConsumo),
                    Consorcio = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeConsorcio),
                    OutrasOperacoes = ObterValorDoHistoricoDePagamento(contrato.detalhes, _propriedadeOutros),
                    Tipo = contrato.nome
                };

                score.HistoricoDePagamentos.Add(analiseCredito);
            });
        }

        /// <summary>
        /// Same one-row-per-indicator mapping as PreencherContratosAtivos, reading
        /// pontualidadePagamento. Each indicator's detalhes must be a non-null list because
        /// FirstOrDefault is called on it.
        /// </summary>
        private void PreencherPontualidadeDePagamentos(Resultado resultado, AnaliseCreditoScore score)
        {
            var pontualidadesPagamentos = resultado.historicoPagamentoSumarizado?.detalheInsumoHistoricoPagamentoSumarizado?.Where(x => x.pontualidadePagamento != null).SelectMany(x => x.pontualidadePagamento.indicadores).ToList();

            if (pontualidadesPagamentos == null || !pontualidadesPagamentos.Any()) return;

            pontualidadesPagamentos.ForEach(pontualidadePagamento =>
            {
                var analiseCredito = new AnaliseCreditoHistoricoDePagamento
                {
                    Identificador = (int)IdentificadorHistoricoPagamentoEnum.PontualidadeDePagamentos,
                    IdentificadorEnum = IdentificadorHistoricoPagamentoEnum.PontualidadeDePagamentos,
                    Emprestimos = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeEmprestimo),
                    Financiamentos = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeFinanciamentos),
                    CartoesDeCredito = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeCartoesDeCredito),
                    ContasDeConsumo = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeContasDeConsumo),
                    Consorcio = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeConsorcio),
                    OutrasOperacoes = ObterValorDoHistoricoDePagamento(pontualidadePagamento.detalhes, _propriedadeOutros),
                    Tipo = pontualidadePagamento.nome
                };

                score.HistoricoDePagamentos.Add(analiseCredito);
            });
        }


        /// <summary>
        /// Same one-row-per-indicator mapping again, reading vencimentoAberto and tagging the rows
        /// VencimentosAbertos.
        /// </summary>
        private void PreencherVencimentosAbertos(Resultado resultado, AnaliseCreditoScore score)
        {
            var vencimentosAbertos = resultado.historicoPagamentoSumarizado?.detalheInsumoHistoricoPagamentoSumarizado?.Where(x => x.vencimentoAberto != null).SelectMany(x => x.vencimentoAberto.indicadores).ToList();

            if (vencimentosAbertos == null || !vencimentosAbertos.Any()) return;

            vencimentosAbertos.ForEach(vencimento =>
            {
                var analiseCredito = new AnaliseCreditoHistoricoDePagamento
                {
                    Identificador = (int)IdentificadorHistoricoPagamentoEnum.VencimentosAbertos,
                    IdentificadorEnum = IdentificadorHistoricoPagamentoEnum.VencimentosAbertos,
                    Emprestimos = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeEmprestimo),
                    Financiamentos = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeFinanciamentos),
                    CartoesDeCredito = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeCartoesDeCredito),
                    ContasDeConsumo = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeContasDeConsumo),
                    Consorcio = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeConsorcio),
                    OutrasOperacoes = ObterValorDoHistoricoDePagamento(vencimento.detalhes, _propriedadeOutros),
                    Tipo = vencimento.nome
                };

                score.HistoricoDePagamentos.Add(analiseCredito);
            });
        }

        /// <summary>
        /// Overload chosen by the compiler for List&lt;Detalhe&gt; arguments. It follows the same
        /// first-exact-match-or-zero rule as the Indicadores version.
        /// </summary>
        private static decimal ObterValorDoHistoricoDePagamento(List<Detalhe> detalhes, List<string> propriedades)
        {
            var compromissoAtivo = detalhes.FirstOrDefault(x => propriedades.Contains(x.nome));
            return compromissoAtivo?.valor ?? decimal.Zero;
        }

        /// <summary>
        /// Only the first score detail is used. With no detail, the four score fields keep whatever
        /// values they had, which matters when an existing score is reused.
        /// </summary>
        private static void PreencherPontuacaoDeScore(Resultado resultado, AnaliseCreditoScore score)
        {
            var scorePj = resultado.insumoScorePJ?.detalheInsumoScorePJ?.FirstOrDefault();
            if (scorePj == null) return;

            score.Pontos = scorePj.score;
            score.Classe = scorePj.classe;
            score.Risco = ObterRiscoCredito(scorePj.score);
            score.Mensagem = scorePj.mesagemInterpretativaScore;
        }

        /// <summary>
        /// Maps points to risk bands: 701 to 1000 is low, 500 to 700 moderate and 1 to 499 high.
        /// Traced at the boundaries: 700 gives moderate, 701 low, 500 moderate and 499 high.
        /// </summary>
        private static TipoRiscoCreditoEnum ObterRiscoCredito(int score)
        {
            if (score > 700 && score <= 1000)
            {
                return TipoRiscoCreditoEnum.BaixoRisco;
            }

            if (score >= 500 && score <= 700)
            {
                return TipoRiscoCreditoEnum.RiscoModerado;
            }

            if (score < 500 && score > 0)
            {
                return TipoRiscoCreditoEnum.AltoRisco;
            }

            // Zero is the only value mapped to NaoInformado. Out-of-range scores are deliberately left
            // in the moderate band rather than rejected.
            return score == 0 ? TipoRiscoCreditoEnum.NaoInformado : TipoRiscoCreditoEnum.RiscoModerado;
        }

        /// <summary>
        /// Takes only the first credit-limit detail. Its valorLimiteCredito is cast to decimal for
        /// ScoreLimiteDeCredito.
        /// </summary>
        private static void PreencherLimiteDeCredito(Resultado resultado, AnaliseCreditoScore score)
        {
            var limiteCreditoPj = resultado.limiteCreditoPj?.detalheLimiteCreditoPj?.FirstOrDefault();
            if (limiteCreditoPj == null) return;

            score.ScoreLimiteDeCredito = (decimal)limiteCreditoPj.valorLimiteCredito;
            score.MensagemLimiteDeCredito = limiteCreditoPj.mensagem;
        }

        /// <summary>
        /// Pendências, ações, CCF and spc entries all go into score.Debitos and are told apart only
        /// by TipoDebito, which here is the fixed text "Pendencias financeiras". A missing section
        /// becomes an empty list and adds nothing.
        /// </summary>
        private static void PreencherPendenciasFinanceiras(Resultado resultado, AnaliseCreditoScore score)
        {
            var pendenciasFinanceiras = resultado.pendenciaFinanceira?.detalhePendenciaFinanceira ?? new List<DetalhePendenciaFinanceira>();
            if (!pendenciasFinanceiras.Any()) return;

            pendenciasFinanceiras.ForEach(pendencia =>
            {
                var debito = new AnaliseCreditoScoreDebito()
                {
                    Contrato = pendencia.contrato,
                    TipoDebito = "Pendencias financeiras",
                    DataInclusao = pendencia.dataOcorrencia.ConverteMileSegundosUtcZonaParaData(),
                    Valor = pendencia.valorPendencia,
                    Uf = pendencia.cidade?.estado?.siglaUf,
                    Cidade = pendencia.cidade?.nome,
                    Credor = pendencia.origem
                };

                score.Debitos.Add(debito);
            });
        }

        /// <summary>
        /// Each acao becomes a debit. Its Contrato holds vara.nome, its place comes from the vara's
        /// comarca, and Credor is left unset.
        /// </summary>
        private static void PreencherAcoes(Resultado resultado, AnaliseCreditoScore score)
        {
            var acoes = resultado.acao?.detalheAcao ?? new List<DetalheAcao>();
            if (!acoes.Any()) return;

            acoes.ForEach(acao =>
            {
                var debito = new AnaliseCreditoScoreDebito()
                {
                    Contrato = acao.vara?.nome,
                    TipoDebito = "Ações",
                    DataInclusao = acao.dataAcao.ConverteMileSegundosUtcZonaParaData(),
                    Valor = acao.valorAcao,
                    Uf = acao.vara?.comarca?.estado?.siglaUf,
                    Cidade = acao.vara?.comarca?.nome,
                };

                score.Debitos.Add(debito);
            });
        }

        /// <summary>
        /// CCF entries carry no amount or place. Only motivo.codigo is mapped, as Contrato, and the
        /// date of the last cheque, as DataInclusao.
        /// </summary>
        private static void PreencherChequesSemFundo(Resultado resultado, AnaliseCreditoScore score)
        {
            var cheques = resultado.ccf?.detalheCcf ?? new List<DetalheCcf>();
            if (!cheques.Any()) return;

            cheques.ForEach(ccf =>
            {
                var debito = new AnaliseCreditoScoreDebito
                {
                    Contrato = ccf.motivo?.codigo,
                    TipoDebito = "CCF",
                    DataInclusao = ccf.dataUltimoCheque.ConverteMileSegundosUtcZonaParaData()
                };

                score.Debitos.Add(debito);
            });
        }

        /// <summary>
        /// TipoDebito joins codigoEntidade and nomeEntidade with " - ", so code 12 and name X give
        /// "12 - X". A null part leaves that side empty, because string concatenation treats null
        /// as empty text.
        /// </summary>
        private static void PreencherDebitos(Resultado resultado, AnaliseCreditoScore score)
        {
            var debitos = resultado.spc?.detalheSpc ?? new List<DetalheSpc>();
            if (!debitos.Any()) return;

            debitos.ForEach(debito =>
            {
                var debitoConverter = new AnaliseCreditoScoreDebito
                {
                    Contrato = debito.contrato,
                    TipoDebito = debito.codigoEntidade + " - " + debito.nomeEntidade,
                    DataInclusao = debito.dataInclusao.ConverteMileSegundosUtcZonaParaData(),
                    DataVencimento = debito.dataVencimento.ConverteMileSegundosUtcZonaParaData(),
                    Valor = debito.valor,
                    Uf = debito.cidadeAssociado?.estado?.siglaUf,
                    Cidade = debito.cidadeAssociado?.nome,
                    Credor = debito.nomeAssociado
                };

                score.Debitos.Add(debitoConverter);
            });
        }

        /// <summary>
        /// Protests go to their own Protestos list. Any of cartorio, its cidade or estado may be
        /// null, and a null one leaves the matching fields null.
        /// </summary>
        private static void PreencherProtesto(Resultado resultado, AnaliseCreditoScore score)
        {
            var protestos = resultado.protesto?.detalheProtesto ?? new List<DetalheProtesto>();
            if (!protestos.Any()) return;

            protestos.ForEach(protesto =>
            {
                var protestoConverter = new AnaliseCreditoScoreProtesto
                {
                    Data = protesto.dataProtesto.ConverteMileSegundosUtcZonaParaData(),
                    Uf = protesto.cartorio?.cidade?.estado?.siglaUf,
                    Cidade = protesto.cartorio?.cidade?.nome,
                    Cartorio = protesto.cartorio?.nome,
                    Valor = protesto.valor
                };

                score.Protestos.Add(protestoConverter);
            });
        }

        /// <summary>
        /// CapitalVotante is always set to zero, and porcentualParticipacao is stored as
        /// CapitalTotal.
        /// </summary>
        private static void PreecherSocios(Resultado resultado, AnaliseCreditoScore score)
        {
            var socios = resultado.socio?.detalheSocio ?? new List<DetalheSocio>();
            if (!socios.Any()) return;

            socios.ForEach(socio =>
            {
                var socioConverter = new AnaliseCreditoScoreSocio()
                {
                    Documento = socio.documento,
                    NomeOuRazaoSocial = socio.nome,
                    DataEntrada = socio.dataEntrada.ConverteMileSegundosUtcZonaParaData(),
                    CapitalVotante = decimal.Zero,
                    CapitalTotal = socio.porcentualParticipacao
                };

                score.Socios.Add(socioConverter);
            });
        }

        /// <summary>
        /// Each participation entry becomes an AnaliseCreditoParticipacoes. indicadorRestricao goes
        /// to IndicatorDeNegativo, and dataEntrada serves as DataDeAtualizacao.
        /// </summary>
        private static void PreecherParticipacoes(Resultado resultado, AnaliseCreditoScore score)
        {
            var empresasParticipantes = resultado.participacaoEmpresa?.detalheParticipacaoEmpresa ?? new List<DetalheParticipacaoEmpresa>();
            if (!empresasParticipantes.Any()) return;

            empresasParticipantes.ForEach(empresaParticipante =>
            {
                var participacoes = new AnaliseCreditoParticipacoes
                {
                    Documento = empresaParticipante.documento,
                    NomeDaParticipacao = empresaParticipante.nome,
                    StatusDaEmpresa = empresaParticipante.situacaoDocumento,
                    IndicatorDeNegativo = empresaParticipante.indicadorRestricao,
                    DataDeAtualizacao = empresaParticipante.dataEntrada.ConverteMileSegundosUtcZonaParaData(),
                    PercentualTotalDosParticipantes = empresaParticipante.porcentualParticipacao
                };

                score.Participacoes.Add(participacoes);
            });
        }

        /// <summary>
        /// Administrator entries are stored in score.Empresas. The administrator's documento goes
        /// into Cnpj, nome into RazaoSocial and cargoAdministracao into Cargo.
        /// </summary>
        private static void PreecherEmpresas(Resultado resultado, AnaliseCreditoScore score)
        {
            var administradores = resultado.administrador?.detalheAdministrador ?? new List<DetalheAdministrador>();
            if (!administradores.Any()) return;

            administradores.ForEach(administrador =>
            {
                var empresaConsulta = new AnaliseCreditoScoreEmpresa
                {
                    Cnpj = administrador.documento,
                    RazaoSocial = administrador.nome,
                    Cargo = administrador.cargoAdministracao,
                    DataEntrada = administrador.dataEntrada.ConverteMileSegundosUtcZonaParaData(),
                };

                score.Empresas.Add(empresaConsulta);
            });
        }

        /// <summary>
        /// Expects atividadeEmpresa and its detail list to be present, because neither is
        /// null-checked before the two helpers read them. The principal CNAE is added before the
        /// secondary ones.
        /// </summary>
        private static void PreencherCnae(Resultado resultado, AnaliseCreditoScore score)
        {
            var atividades = resultado.atividadeEmpresa.detalheAtividadeEmpresa;

            PreencherAtividadePrincipal(atividades, score);
            PreencherAtividadesSecundarias(atividades, score);
        }

        /// <summary>
        /// The principal activity is the ramoAtividade of the first detail entry only. An empty
        /// list or a null ramoAtividade adds no principal CNAE.
        /// </summary>
        private static void PreencherAtividadePrincipal(List<DetalheAtividadeEmpresa> atividadesDaEmpresa, AnaliseCreditoScore score)
        {
            var atividadePrincipal = atividadesDaEmpresa.Select(x => x.ramoAtividade).FirstOrDefault();
            if (atividadePrincipal == null) return;

            var cnae = new AnaliseCreditoScoreCnae
            {
                Principal = true,
                Cnae = atividadePrincipal.codigo,
                Descricao = atividadePrincipal.descricao
            };

            score.Cnaes.Add(cnae);
        }

        /// <summary>
        /// Secondary activities from every detail entry are flattened and each is added with
        /// Principal false. Each entry's atividadesEconomicasSecundarias must be a non-null list
        /// for SelectMany.
        /// </summary>
        private static void PreencherAtividadesSecundarias(List<DetalheAtividadeEmpresa> atividadesDaEmpresa, AnaliseCreditoScore score)
        {
            var atividadesSecundarias = atividadesDaEmpresa.SelectMany(x => x.atividadesEconomicasSecundarias).ToList();
            if (!atividadesSecundarias.Any()) return;

            atividadesSecundarias.ForEach(atividadeSecundaria =>
            {
                var cnae = new AnaliseCreditoScoreCnae
                {
                    Principal = false,
                    Cnae = atividadeSecundaria.codigo,
                    Descricao = atividadeSecundaria.descricao
                };

                score.Cnaes.Add(cnae);
            });
        }

        /// <summary>
        /// The company's registered phone is tried first and is added even when no additional
        /// contact data exists. Cellulars, phones and emails follow, in that order.
        /// </summary>
        private static void PreecherContato(Resultado resultado, AnaliseCreditoScore score)
        {
            var contatosAdionais = resultado.dadosAdicionaisDeContato?.detalheDadosAdicionaisDeContato;

            PreencherTelefonePrincipalSeNecesssario(resultado, score);

            if (contatosAdionais == null || !contatosAdionais.Any()) return;

            PreencherContatosCelularesSeNecesssario(contatosAdionais, score);
            PreencherContatosTelefonesSeNecesssario(contatosAdionais, score);
            PreencherContatosEmailsSeNecesssario(contatosAdionais, score);
        }

        private static void PreencherContatosCelularesSeNecesssario(List<DetalheDadosAdicionaisDeContato> contatosAdicionais, AnaliseCreditoScore score)
        {
            var celulares = contatosAdicionais.SelectMany(x => x.celulares).ToList();
            if (!celulares.Any()) return;

            celulares.ForEach(celular =>
            {
                // Drops a value that is empty or made only of leading dashes, such as "---". A
                // value like "-119999" is kept with its dash, because the original string is
                // stored, not the trimmed one.
                if (string.IsNullOrEmpty(celular.TrimStart('-'))) return;

                var contatoConsulta = new AnaliseCreditoScoreContato
                {
                    Tipo = TipoContatoEnum.Celular,
                    Numero = celular
                };

                score.Contatos.Add(contatoConsulta);
            });
        }

        private static void PreencherContatosTelefonesSeNecesssario(List<DetalheDadosAdicionaisDeContato> contatosAdicionais, AnaliseCreditoScore score)
        {
            var telefones = contatosAdicionais.SelectMany(x => x.telefones).ToList();
            if (!telefones.Any()) return;

            telefones.ForEach(telefone =>
            {
                // Same dash-only filter as for cellulars; kept numbers are typed Fixo.
                if (string.IsNullOrEmpty(telefone.TrimStart('-'))) return;

                var contatoConsulta = new AnaliseCreditoScoreContato
                {
                    Tipo = TipoContatoEnum.Fixo,
                    Numero = telefone
                };

                score.Contatos.Add(contatoConsulta);
            });
        }

        private static void PreencherContatosEmailsSeNecesssario(List<DetalheDadosAdicionaisDeContato> contatosAdicionais, AnaliseCreditoScore score)
        {
            var emails = contatosAdicionais.SelectMany(x => x.emails).ToList();
            if (!emails.Any()) return;

            emails.ForEach(email =>
            {
                // Same dash-only filter; emails are stored in the Email field rather than Numero.
                if (string.IsNullOrEmpty(email.TrimStart('-'))) return;

                var contatoConsulta = new AnaliseCreditoScoreContato
                {
                    Tipo = TipoContatoEnum.Email,
                    Email = email
                };

                score.Contatos.Add(contatoConsulta);
            });
        }

        /// <summary>
        /// Adds the registered phone as a Fixo contact built from numeroDdd and numero. A null
        /// telefone adds nothing, but consumidor and consumidorPessoaJuridica must be non-null.
        /// </summary>
        private static void PreencherTelefonePrincipalSeNecesssario(Resultado resultado, AnaliseCreditoScore score)
        {
            var telefone = resultado.consumidor.consumidorPessoaJuridica.telefone;
            if (telefone == null) return;
            
            var contatoConsulta = new AnaliseCreditoScoreContato
            {
                Numero = telefone.numeroDdd + telefone.numero,
                Tipo = TipoContatoEnum.Fixo
            };

            score.Contatos.Add(contatoConsulta);
        }

        private static void PreencherDadosCadastro(Resultado resultado, AnaliseCreditoScore score)
        {
            var consumidorPessoaJuridica = resultado.consumidor.consumidorPessoaJuridica;
            if (consumidorPessoaJuridica == null) return;
            
            // cnpj.numero is kept here as received, whereas ParceiroDocumento gets the
            // symbol-stripped form.
            var cnpj = consumidorPessoaJuridica.cnpj.numero;
            // Idade is a plain difference of years, so a company founded in December counts as one
            // year old in the following January.
            var idade = DateTime.Now.Year - consumidorPessoaJuridica.dataFundacao.ConverteMileSegundosUtcZonaParaData().Year;

            // Cpf is set empty, and the founding date fills both DataAbertura and DataNascimento.
            // A missing naturezaJuridica produces " - ", because null interpolates as empty text.
            var cadastroConsulta = new AnaliseCreditoScoreCadastro
            {
                Cnpj = cnpj,
                Cpf = string.Empty,
                RazaoSocial = consumidorPessoaJuridica.razaoSocial,
                NomeFantasia = consumidorPessoaJuridica.nomeComercial,
                SituacaoCadastral = consumidorPessoaJuridica.situacaoCnpj?.descricaoSituacao,
                DataSituacaoCadastral = consumidorPessoaJuridica.situacaoCnpj?.dataSituacao.ConverteMileSegundosUtcZonaParaData(),
                NaturezaJuridica = $"{consumidorPessoaJuridica.naturezaJuridica?.codigo} - {consumidorPessoaJuridica.naturezaJuridica?.descricao}",
                DataAbertura = consumidorPessoaJuridica.dataFundacao.ConverteMileSegundosUtcZonaParaData(),
                DataNascimento = consumidorPessoaJuridica.dataFundacao.ConverteMileSegundosUtcZonaParaData(),
                Idade = idade,
            };

            score.DadosCadastro = cadastroConsulta;
        }

        /// <summary>
        /// Adds every looked-up address that has an endereco, with Responsavel copied from
        /// score.ParceiroNome, then appends the company's registered address last. The registered
        /// address also carries Complemento and Numero and uses razaoSocial as Responsavel. That
        /// can differ from ParceiroNome when razaoSocial is empty and the payer name was used
        /// instead.
        /// </summary>
        private static void PreecherEndereco(Resultado resultado, AnaliseCreditoScore score)
        {
            var enderecos = resultado.enderecoCepConsultado.detalheEnderecoCepConsultado;
            enderecos?.ForEach(enderecoConsulta =>
            {
                if (enderecoConsulta.endereco == null) return;
                var endereco = new AnaliseCreditoScoreEndereco
                {
                    Bairro = enderecoConsulta.endereco.bairro,
                    Cep = enderecoConsulta.endereco.cep,
                    Cidade = enderecoConsulta.endereco.cidade?.nome,
                    Logradouro = enderecoConsulta.endereco.logradouro,
                    Uf = enderecoConsulta.endereco.cidade?.estado?.siglaUf,
                    Responsavel = score.ParceiroNome,
                };

                score.Enderecos.Add(endereco);
            });

            PreencherEnderecoPrincipalSeNecessario(resultado, score);
        }

        /// <summary>
        /// When endereco is present, its cidade and cidade.estado must be too, because they are
        /// read without null checks.
        /// </summary>
        private static void PreencherEnderecoPrincipalSeNecessario(Resultado resultado, AnaliseCreditoScore score)
        {
            var endereco = resultado.consumidor.consumidorPessoaJuridica.endereco;
            if (endereco == null) return;

            var enderecoConsulta = new AnaliseCreditoScoreEndereco()
            {
                Bairro = endereco.bairro,
                Cep = endereco.cep,
                Cidade = endereco.cidade.nome,
                Logradouro = endereco.logradouro,
                Complemento = endereco.complemento,
                Uf = endereco.cidade.estado.siglaUf,
                Numero = endereco.numero,
                Responsavel = resultado.consumidor.consumidorPessoaJuridica.razaoSocial
            };

            score.Enderecos.Add(enderecoConsulta);
        }

        /// <summary>
        /// Each earlier query becomes an AnaliseCreditoScoreConsulta, with nomeAssociado as
        /// Consultante and nomeEntidadeOrigem as NomeDoConsultante. A null list adds nothing, but
        /// consultaRealizada itself must be present.
        /// </summary>
        private static void PreencherConsultas(Resultado resultado, AnaliseCreditoScore score)
        {
            var consultas = resultado.consultaRealizada.detalheConsultaRealizada;

            consultas?.ForEach(consultaRealizada =>
            {
                var consultaConverter = new AnaliseCreditoScoreConsulta()
                {
                    DataOcorrencia = consultaRealizada.dataConsulta.ConverteMileSegundosUtcZonaParaData(),
                    Consultante = consultaRealizada.nomeAssociado,
                    NomeDoConsultante = consultaRealizada.nomeEntidadeOrigem,
                };

                score.UltimasConsultas.Add(consultaConverter);
            });
        }

        /// <summary>
        /// Falls back to the payer name sent with the transaction when razaoSocial is null or
        /// empty.
        /// </summary>
        private static string ObterNome(TransacaoAnaliseCredito transacaoAnaliseCredito, Resultado retorno)
        {
            var nome = retorno.consumidor.consumidorPessoaJuridica.razaoSocial;
            return !string.IsNullOrEmpty(nome) ? nome : transacaoAnaliseCredito.Sacado.Nome;
        }

        /// <summary>
        /// Either source is returned with symbols removed, the same form as the document sent in
        /// the request body.
        /// </summary>
        private static string ObterCpfCnpj(TransacaoAnaliseCredito transacaoAnaliseCredito, Resultado retorno)
        {
            var cnpj = retorno.consumidor.consumidorPessoaJuridica.cnpj.numero;
            return !string.IsNullOrEmpty(cnpj) ? cnpj.RemovaSimbolos() : transacaoAnaliseCredito.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// The communicator's result must be an IRestResponse, or the cast throws. Status 200
        /// yields a RetornoSucessoSpcApiV3 whose JsonRetorno holds the parsed text. Statuses 400,
        /// 401, 412, 422 and 500 yield a RetornoErroSpcApiV3 from ObterResposta. Any other status
        /// yields a string such as "NotFound - message", built from the status enum name and
        /// ErrorMessage.
        /// </summary>
        private static object ConverteRetornoEmResposta(object retorno)
        {
            var response = (IRestResponse)retorno;
            switch ((int)response.StatusCode)
            {
                case 200:
                    // Strips every leading and trailing double-quote character before parsing, so
                    // a body wrapped in quotes is read as the object inside. The trimmed text, not
                    // response.Content, is what ends up in JsonRetorno.
                    var jsonDeRetorno = response.Content.TrimStart('"').TrimEnd('"');
                    var sucesso = JsonConvert.DeserializeObject<RetornoSucessoSpcApiV3>(jsonDeRetorno);

                    var propJsonConsulta = sucesso.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                    propJsonConsulta?.SetValue(sucesso, jsonDeRetorno);
                    return sucesso;
                case 400:
                case 401:
                case 412:
                case 422:
                case 500:
                    var erro = ObterResposta(response);
                    return erro;
                default:
                    var erroDesconhecido = $"{response.StatusCode} - {response.ErrorMessage}";
                    return erroDesconhecido;
            }
        }

        /// <summary>
        /// Copies the token, base URI, first two authentication keys and environment type from the
        /// integration data to the communicator. ChaveAutenticacao3 is not copied here; it goes
        /// into the request body as codigoProduto instead.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = IntegracaoAdminCreditoOnline.Token;
            ComunicadorWebService.WsBaseUri = IntegracaoAdminCreditoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoAdminCreditoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoAdminCreditoOnline.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = IntegracaoAdminCreditoOnline.TipoDeAmbiente;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Teste de comunicação não implementado para essa API");
        }

        internal protected override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Returns the integration object unchanged and ignores the argument. Score results are
        /// written onto the transactions by ProcessarNoWebService, not derived from this response.
        /// </summary>
        protected override IIntegracaoAdminCreditoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoAdminCreditoOnline;
        }

        /// <summary>
        /// Builds the error result for the listed error statuses. A non-empty body is deserialized
        /// with the RestSharp JsonDeserializer. An empty body instead yields an error whose error
        /// text is the status code as a number and whose message is the response's ErrorMessage. A
        /// bare 401 therefore appears as "401 - " followed by that message in ErrosProcessamento.
        /// </summary>
        internal static RetornoErroSpcApiV3 ObterResposta(IRestResponse restResponse)
        {
            if (!string.IsNullOrEmpty(restResponse.Content))
                return new JsonDeserializer().Deserialize<RetornoErroSpcApiV3>(restResponse);

            // The nested initializer result = { ... } sets members on the result instance that the
            // new RetornoErroSpcApiV3 already holds; it does not create one. RetornoErroSpcApiV3
            // must therefore initialize result itself.
            var debitoInvalidoInfocadastro = new RetornoErroSpcApiV3
            {
                result = { error = restResponse.StatusCode.To<int>().ToString(), message = restResponse.ErrorMessage }
            };

            return debitoInvalidoInfocadastro;
        }
    }
}
