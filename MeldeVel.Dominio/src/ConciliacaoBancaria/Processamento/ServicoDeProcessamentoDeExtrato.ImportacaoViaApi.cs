/*
 * Imports bank statements, either from a file or by querying a bank web service one day at a time,
 * and saves each result as a processing record with its lines and return history. ImportarExtrato
 * calls ObterNovoImportacaoDeMovimentoDeExtratoBancario, which picks the file path or
 * ImportacaoExtratoViaApi. That method sets up and reuses the shared _extratoBancarioOnline client
 * for every day of every origin, and collects errors per day instead of stopping. After every day
 * attempt, the client's current token is copied back into the configuration unless a simulation is
 * active. Collected errors are thrown together only after all successful results have been
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        private void ImportarExtrato(ExtratoConfiguracao extratoConfiguracao, string fileName, List<OrigemDeImportacaoDeExtratoApi> origemDeImportacaoDeExtratoApi, List<string> retornosSimulados, Action<int, int, string> barraDeProgresso, bool chamadoPeloServico)
        {
            // The configuration check applies only when a file name is given, so the API path can
            // pass a null configuration with an empty name, as ImportarComRetornoSimulado does.
            if (!string.IsNullOrEmpty(fileName) && (extratoConfiguracao == null || extratoConfiguracao.Id == 0))
                throw new Exception("Não existe Configuração de Extrato selecionado!");

            // listaDeErros holds per-day API failures. It is not thrown here, so the days that did
            // succeed can still be saved first.
            var (listDaImportacao, listaDeErros) = ObterNovoImportacaoDeMovimentoDeExtratoBancario(extratoConfiguracao, fileName, origemDeImportacaoDeExtratoApi, retornosSimulados, chamadoPeloServico, barraDeProgresso);

            var cont = 0;

            foreach (var item in listDaImportacao)
            {
                cont++;
                var mensagem = string.Format("Aguarde...Gravando os dados do arquivo [{0}] - [{1} / {2}] no banco de dados...",
                    item.Descricao, cont, listDaImportacao.Count);
                barraDeProgresso?.Invoke(cont, listDaImportacao.Count, mensagem);
                GerarLogSerivoSeNecessario(mensagem);
                // Each result gets its own context from _controleDeTransacao. Complete is called
                // only after the header, lines and history are written, so an exception on one
                // item skips Complete for that item.
                using (var ctx = _controleDeTransacao.Crie())
                {
                    item.DataArquivo = DateTime.Now;
                    // Incluir returns the new processing id, and the lines need it before they can
                    // be inserted.
                    var processamentoId = _todosOsExtratoProcessamento.Incluir(item);
                    item.Linhas.ForEach(l => { l.ProcessamentoId = processamentoId; });

                    _todosOsExtratoProcessamentoLinha.Incluir(
                        item.Linhas.OrderBy(e => e.DataLancamento).ToArray());
                    SalvarRetornosDoExtrato(item.Historico, processamentoId);
                    ctx.Complete();
                }
            }

            // Errors are raised only after the save loop. With three days requested and one
            // failing, the other two are already written when the exception carries the single
            // message.
            if (!listaDeErros.Any()) return;

            var msgErroPrincipal = string.Join("\n", listaDeErros.Select(x => x));
            throw new Exception(msgErroPrincipal);
        }

        private void GerarLogSerivoSeNecessario(string mensagem)
        {
            // The decision depends on the ChamdoPeloServico member, not on the chamadoPeloServico
            // parameter passed through the import methods.
            if (ChamdoPeloServico)
            {
                _logDeErroServico?.Invoke(mensagem, null);
            }
        }

        private Tuple<List<ExtratoProcessamento>, List<string>> ObterNovoImportacaoDeMovimentoDeExtratoBancario(ExtratoConfiguracao extratoConfiguracao = null, string fileName = null, List<OrigemDeImportacaoDeExtratoApi> listaDeOrigemDeImportacaoDeCartaoExtratoApis = null, List<string> retornosSimulados = null, bool chamadoPeloServico = false, Action<int, int, string> barraProgresso = null)
        {
            var listDaImportacao = new List<ExtratoProcessamento>();
            var listaDeErros = new List<string>();
            // A null origin list selects file import, which returns no errors of its own. An empty
            // but non-null list still takes the API branch.
            if (listaDeOrigemDeImportacaoDeCartaoExtratoApis == null)
            {
                listDaImportacao = ImportacaoExtratoViaArquivo(extratoConfiguracao, fileName, barraProgresso);
                return new Tuple<List<ExtratoProcessamento>, List<string>>(listDaImportacao, listaDeErros);
            }
            else
            {
                var primeiraImportacaoExtratoDeApi = listaDeOrigemDeImportacaoDeCartaoExtratoApis.FirstOrDefault();
                var numeroDeArquivos = ImportacaoExtratoViaApi(listaDeOrigemDeImportacaoDeCartaoExtratoApis, barraProgresso,
                    listaDeErros, listDaImportacao, retornosSimulados, chamadoPeloServico);

                // numeroDeArquivos counts only days that produced transactions. A range where
                // every day returned nothing or failed therefore also adds the "nothing imported"
                // message, built from the first origin's period and description.
                if (numeroDeArquivos != 0) return new Tuple<List<ExtratoProcessamento>, List<string>>(listDaImportacao, listaDeErros);

                var mensagemNenhumArquivo =
                    $"Nenhum arquivo importado para o WebService no período [{primeiraImportacaoExtratoDeApi?.DataDeOperacaoInicial:d} - " +
                    $"{primeiraImportacaoExtratoDeApi?.DataDeOperacaoFinal:d}] / Parametros {primeiraImportacaoExtratoDeApi?.DescricaoApi}!";
                listaDeErros.Add(mensagemNenhumArquivo);
                GerarLogSerivoSeNecessario(mensagemNenhumArquivo);
                return new Tuple<List<ExtratoProcessamento>, List<string>>(listDaImportacao, listaDeErros);
            }
        }

        private int ImportacaoExtratoViaApi(List<OrigemDeImportacaoDeExtratoApi> listaDeOrigemDeImportacaoDeCartaoExtratoApis,
            Action<int, int, string> barraProgresso, List<string> listaDeErros, List<ExtratoProcessamento> listDaImportacao, List<string> retornosSimulados, bool chamadoPeloServico)
        {
            // importados is returned as the count of days added to listDaImportacao.
            // quantidadeDeConsultas counts request attempts across all origins for throttling.
            var importados = 0;
            var quantidadeDeConsultas = 0;
            const int quantidadeDeExecucoesParaDormir = 20;
            const int tempoEmMilissegundosQueDormir = 15000;
            var index = 0;
            var todasFiliais = _todasAsFiliais.ObterTodas();
            // Parameters are loaded in a single repository call from the list as received, before
            // ValidarOrigemPorConta replaces that list.
            var parametrosApi = ObterParametrosApiDasConfiguracoes(listaDeOrigemDeImportacaoDeCartaoExtratoApis);
            listaDeOrigemDeImportacaoDeCartaoExtratoApis = ValidarOrigemPorConta(listaDeOrigemDeImportacaoDeCartaoExtratoApis);
            foreach (var origemImportacaoExtrato in listaDeOrigemDeImportacaoDeCartaoExtratoApis)
            {
                var dataAtual = origemImportacaoExtrato.DataDeOperacaoInicial;
                index++;


                var configuracaoDoExtrato = origemImportacaoExtrato.ExtratoConfiguracao;
                _extratoBancarioOnline.Token = origemImportacaoExtrato.TokenApi;
                _extratoBancarioOnline.ValidadeToken = origemImportacaoExtrato.ValidadeTokenApi;

                // Each origin is walked day by day, with both ends inclusive. A range of the 1st
                // to the 3rd makes three separate requests.
                while (dataAtual <= origemImportacaoExtrato.DataDeOperacaoFinal)
                {
                    try
                    {
                        quantidadeDeConsultas++;
                        // The counter reaches 20 on the 20th attempt, sleeps 15 seconds and
                        // resets. The next sleep comes before the 40th attempt, then the 60th, and
                        // so on, whether or not those attempts succeed.
                        if (quantidadeDeConsultas >= quantidadeDeExecucoesParaDormir)
                        {
                            System.Threading.Thread.Sleep(tempoEmMilissegundosQueDormir);
                            quantidadeDeConsultas = 0;
                        }


                        // When the API defines a file name template, the expected name for the day
                        // is built and checked for an existing return before any request is made.
                        // If that check throws, the day is recorded as an error and skipped.
                        if (!string.IsNullOrEmpty(origemImportacaoExtrato.ExtratoBancarioOnlineApi?.TemplateNomeArquivo))
                                try
                                {
                                    // With per-account authentication, the first account of the
                                    // configuration feeds the template. Otherwise no account is
                                    // passed.
                                    var contaDaConfiguracao = configuracaoDoExtrato.HabilitarAutenticacaoApiPorContaBacaria
                                        ? origemImportacaoExtrato.ExtratoConfiguracao.Contas.FirstOrDefault()
                                        : null;
                                    var arquivo = ObterTemPlateNomeArquivo(
                                        origemImportacaoExtrato.ExtratoBancarioOnlineApi?.TemplateNomeArquivo,
                                        dataAtual, origemImportacaoExtrato.BancoCodigo,
                                        origemImportacaoExtrato.ExtratoBancarioOnlineApi.CodigoApi, contaDaConfiguracao);
                                    ValidaSeExisteRetornoParaArquivo(arquivo, dataAtual,
                                        configuracaoDoExtrato);
                                }
                                catch (Exception e)
                                {
                                    listaDeErros.Add(
                                        $"Erro [{e.Message}] no processamento do Banco [{origemImportacaoExtrato.DescricaoApi}] Data [{dataAtual:dd/MM/yyyy}]");
                                    dataAtual = dataAtual.AddDays(1);

                                    // This continue leaves the outer try, so the finally block
                                    // still runs the token update for the skipped day.
                                    continue;
                                }

                        var parametrosApiDoExtrato = ObterParametrosApiDoExtrato(configuracaoDoExtrato, parametrosApi);
                        var contas = ObterContasDoExtratoConfiguracao(configuracaoDoExtrato, todasFiliais);
                        _extratoBancarioOnline.BancoCodigo = origemImportacaoExtrato.BancoCodigo;
                        _extratoBancarioOnline.ChaveAutenticacao1 = origemImportacaoExtrato.ChaveAutenticacao1Api;
                        _extratoBancarioOnline.ChaveAutenticacao2 = origemImportacaoExtrato.ChaveAutenticacao2Api;
                        _extratoBancarioOnline.ChaveAutenticacao3 = origemImportacaoExtrato.ChaveAutenticacao3Api;
                        // DataInicial and DataFinal are both set to dataAtual, so each call asks
                        // for exactly one day.
                        _extratoBancarioOnline.DataInicial = dataAtual;
                        _extratoBancarioOnline.DataFinal = dataAtual;
                        _extratoBancarioOnline.CodigoApi = origemImportacaoExtrato.VersaoApi;
                        _extratoBancarioOnline.WsUriRegistro = origemImportacaoExtrato.UrlProcessoApi;
                        _extratoBancarioOnline.WsUriToken = origemImportacaoExtrato.UrlTokenApi;
                        _extratoBancarioOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi) origemImportacaoExtrato.TipoAmbienteApi;
                        _extratoBancarioOnline.ParametrosApi = parametrosApiDoExtrato;
                        _extratoBancarioOnline.ContasApi = contas;
                        // The client instance is shared across days and origins. Its transactions
                        // are cleared so a previous day's results are not carried into this one.
                        _extratoBancarioOnline.ExtratoTransacoes.Clear();
                        _extratoBancarioOnline.Token = origemImportacaoExtrato.TokenApi;
                        _extratoBancarioOnline.ValidadeToken = origemImportacaoExtrato.ValidadeTokenApi;
                        // The certificate is filled only when ConfigurarSimulacaoDeApiSeNecessario
                        // returns false.
                        if (!ConfigurarSimulacaoDeApiSeNecessario(origemImportacaoExtrato, retornosSimulados, chamadoPeloServico)) PreencherCertificadoSeNecessario(configuracaoDoExtrato, origemImportacaoExtrato.ExtratoBancarioOnlineApi, _extratoBancarioOnline);

                        var mensagem =
                            $"Aguarde...Fazendo a requisição no WebService para o Banco [{origemImportacaoExtrato.BancoCodigo} - {origemImportacaoExtrato.BancoNome}] na data [{dataAtual:dd/MM/yyyy}]...";
                        // The progress position is the index of the origin, so it stays the same
                        // while that origin's days are processed.
                        barraProgresso?.Invoke(index, listaDeOrigemDeImportacaoDeCartaoExtratoApis.Count, mensagem);
                        GerarLogSerivoSeNecessario(mensagem);
                        _extratoBancarioOnline.ProcessarNoWebService(new List<IDocumento>(),
                            EnumTipoProcessoWebService.ConsultarExtratoBancario);

                            // CNPJs are checked against the branches before the bank code
                            // comparison, so a mismatch here fails the day first.
                            ValidaCnpjsDoArquivoComAsFiliaisDoSap(_extratoBancarioOnline.ExtratoTransacoes, _extratoBancarioOnline.NomeDoArquivo, configuracaoDoExtrato);


                            // Both codes are compared as integers, so "001" and "1" match. A
                            // non-numeric code throws FormatException, which the outer catch
                            // records as that day's error.
                            var bancoCodigoApi = int.Parse(_extratoBancarioOnline.BancoCodigo);
                        var bancoCodigoSelecionado = int.Parse(configuracaoDoExtrato.BancoCodigo);
                        if (!bancoCodigoApi.Equals(bancoCodigoSelecionado))
                            throw new Exception($"O arquivo [{_extratoBancarioOnline.NomeDoArquivo}] não se refere ao banco [{bancoCodigoSelecionado} - {configuracaoDoExtrato.BancoNome}] selecionado, " +
                                                "verifique o banco selecionado");

                        // A day with no transactions moves on without an error and is not counted
                        // in importados.
                        if (_extratoBancarioOnline.ExtratoTransacoes.Count <= 0)
                        {
                            dataAtual = dataAtual.AddDays(1);
                            continue;
                        }

                        // The duplicate check uses the file name and date returned by the web
                        // service, not the template name checked earlier.
                        ValidaSeExisteRetornoParaArquivo(_extratoBancarioOnline.NomeDoArquivo,
                            _extratoBancarioOnline.DataDoArquivo, origemImportacaoExtrato.ExtratoConfiguracao);
                        // The opening balance comes from _extratoArquivo, while the bank code,
                        // file name and date come from _extratoBancarioOnline.
                        var extratoProcessamento = ObterNovoExtratoProcessamento(_extratoBancarioOnline.BancoCodigo,
                            dataAtual, _extratoBancarioOnline.NomeDoArquivo, _extratoBancarioOnline.DataDoArquivo,
                            _extratoArquivo.SaldoInicial, configuracaoDoExtrato.Id);

                        var categorias =
                            _servicoDeExtratoConfiguracao.ObterCategoriasPor(
                                new[] {configuracaoDoExtrato.Id});

                        PreencherLinhasDaImportacaoDeMovimentoDeExtratoBancario(configuracaoDoExtrato,
                            extratoProcessamento, _extratoBancarioOnline.ExtratoTransacoes,
                            categorias, null , origemImportacaoExtrato.ExtratoBancarioOnlineApi, barraProgresso);
                        PreencherHistoricoDeRetornos(extratoProcessamento);

                        listDaImportacao.Add(extratoProcessamento);
                        importados++;
                        // The day advances only after the result is added. Each failure path
                        // advances it separately so the loop always ends.
                        dataAtual = dataAtual.AddDays(1);
                    }
                    catch (Exception e)
                    {
                        // Any exception for a day is recorded and logged, and the range continues
                        // with the next day.
                        var mensagem = $"Erro [{e.Message}] no processamento do Banco [{origemImportacaoExtrato.DescricaoApi}] Data [{dataAtual:dd/MM/yyyy}]";
                        listaDeErros.Add(mensagem);
                        GerarLogSerivoSeNecessario(mensagem);
                        dataAtual = dataAtual.AddDays(1);
                    }
                    finally
                    {
                        // Runs after every day attempt, including the continue paths and failed
                        // days, so a token renewed during the call is persisted right away.
                        AtualizarTokenDaConfiguracaoSeNecessario(configuracaoDoExtrato);
                    }
                }
            }

            return importados;
        }

        public void ImportarComRetornoSimulado(List<OrigemDeImportacaoDeExtratoApi> origemDeImportacaoDeExtratoApi,
            List<string> retornosSimulados,
            Action<int, int, string> barraDeProgresso = null)
        {
            // Passing an empty file name and a null configuration passes the guard in
            // ImportarExtrato. chamadoPeloServico is false, so no simulation folder is supplied.
            ImportarExtrato(null ,string.Empty , origemDeImportacaoDeExtratoApi, retornosSimulados, barraDeProgresso, false);
        }

        private bool ConfigurarSimulacaoDeApiSeNecessario(OrigemDeImportacaoDeExtratoApi origemImportacaoExtrato, List<string> retornosSimulados, bool chamadoPeloServico)
        {
            // TipoAmbienteApi is cast to the enum and passed along with the environment
            // information, the simulated returns and the optional folder. The boolean returned
            // decides at the caller whether a certificate is filled.
            var tipoDeAmbiente = (EnumTipoAmbienteProcessoApi)origemImportacaoExtrato.TipoAmbienteApi;
            return _extratoBancarioOnline.ConfigurarSimulacaoDeApi(
                tipoDeAmbiente,
                _informacoesAmbiente, retornosSimulados,
                ObterPastaDeSimulacaoDoServico(origemImportacaoExtrato, chamadoPeloServico));
        }

        private static string ObterPastaDeSimulacaoDoServico(OrigemDeImportacaoDeExtratoApi origemImportacaoExtrato, bool chamadoPeloServico)
        {
            // Only service calls get a folder, taken from the configuration's DiretorioRetorno.
            // Other callers get null.
            if (!chamadoPeloServico) return null;
            return PastaDeSimulacaoDeApi.Obter(origemImportacaoExtrato.ExtratoConfiguracao?.DiretorioRetorno);
        }

        private void AtualizarTokenDaConfiguracaoSeNecessario(ExtratoConfiguracao extratoConfiguracao)
        {
            // When a simulation is active, nothing is copied or saved.
            if (_extratoBancarioOnline.Simulacao != null) return;
            // With per-account authentication, the token and its validity go to every account of
            // the configuration. Otherwise they go to the configuration itself, and
            // AtualizarDadosApi saves them in both cases.
            if (extratoConfiguracao?.HabilitarAutenticacaoApiPorContaBacaria ?? false)
            {
                extratoConfiguracao.Contas.ForEach(c => {
                    c.TokenApi = _extratoBancarioOnline.Token;
                    c.ValidadeTokenApi = _extratoBancarioOnline.ValidadeToken;
                });
                _servicoDeExtratoConfiguracao.AtualizarDadosApi(extratoConfiguracao);
                return;
            }

            extratoConfiguracao.TokenApi = _extratoBancarioOnline.Token;
            extratoConfiguracao.ValidadeTokenApi = _extratoBancarioOnline.ValidadeToken;
            _servicoDeExtratoConfiguracao.AtualizarDadosApi(extratoConfiguracao);
        }

        private List<ExtratoConfiguracaoParametroApi> ObterParametrosApiDasConfiguracoes(List<OrigemDeImportacaoDeExtratoApi> listaDeOrigemDeImportacaoDeCartaoExtratoApis)
        {
            // The ids of all origins' configurations are gathered so one repository call covers
            // them all.
            var extratosConfiguracoes = listaDeOrigemDeImportacaoDeCartaoExtratoApis.Select(x => x.ExtratoConfiguracao).ToList();
            var idsExtratosConfiguracoes = extratosConfiguracoes.Select(x => x.Id).ToList();

            var parametrosApiDoBanco = _todosOsExtratoConfiguracaoParametroApi.ObterTodosPor(idsExtratosConfiguracoes);
            return parametrosApiDoBanco;
        }

        private static List<ContasApi> ObterContasDoExtratoConfiguracao(ExtratoConfiguracao extratoConfiguracao, List<Filial> filiais)
        {
            // Each account becomes exactly one ContasApi. The branch is matched by CodigoDaFilial,
            // its CNPJ is used when present, and its CPF otherwise. With no matching branch, the
            // document value is null.
            return extratoConfiguracao.Contas.SelectMany(x =>
                {
                    var retorno = new List<ContasApi>();
                    retorno.Add(new ContasApi
                    {
                        Agencia = x.Agencia,
                        Conta = x.Conta,
                        CpfCnpjDaFilial = !string.IsNullOrEmpty(filiais?.FirstOrDefault(f => f.Codigo == x.CodigoDaFilial)?.Cnpj)
                            ? filiais?.FirstOrDefault(f => f.Codigo == x.CodigoDaFilial)?.Cnpj
                            : filiais?.FirstOrDefault(f => f.Codigo == x.CodigoDaFilial)?.Cpf
                    });
                    return retorno;
                })
                .ToList();
        }

        private static List<IParametroApi> ObterParametrosApiDoExtrato(ExtratoConfiguracao extratoConfiguracao, List<ExtratoConfiguracaoParametroApi> parametrosApiDoBanco)
        {
            // Only parameters whose IdDaCategoria equals the configuration's Id are kept. Each is
            // mapped to a ParametroApi with the same name and value.
            var parametrosApiDoExtrato = parametrosApiDoBanco.Where(p => p.IdDaCategoria == extratoConfiguracao.Id).ToList();
            var parametrosApiMapeado = parametrosApiDoExtrato.SelectMany(x => new List<IParametroApi>
            {
                new ParametroApi
                {
                    Nome = x.Nome,
                    Valor = x.Valor
                }
            }).ToList();
            return parametrosApiMapeado;
        }
    }
}
