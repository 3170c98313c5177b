/*
 * Imports DDA movements in one of two ways: by parsing a bank return file, or by querying bank web
 * APIs once for each import origin. Either way it returns the collected transactions together with
 * a list of error messages. The file path works through the shared _ddaArquivo reader. The API
 * path reuses the shared _ddaOnline client for every origin and saves token and registry state
 * back onto each contract after its request. Duplicate detection, payer lookup, layout and branch
 * validation, and payment linking are helpers called from this flow or from elsewhere in the
 * partial class.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Parametro = MeldeVel.Dominio.Pagamentos.Parametros.Parametro;

namespace MeldeVel.Dominio.Pagamentos.DDAs {
    public partial class ServicoDeDda : IServicoDeDda {
        /// <summary>
        /// Returns the imported transactions paired with error messages; the file branch runs when
        /// no API origins are given, otherwise the file name is ignored and each origin is queried.
        /// </summary>
        private Tuple<List<DdaTransacao>, List<string>> ObterNovoImportacaoDeMovimentoDeDda(ContratoBancarioDePagamento contrato, string fileName,
            List<OrigemDeImportacaoDeDdaApi> origemDeImportacaoDeDdaApi, Action<int, int, string> barraDeProgresso) {
            var listaDdatransacao = new List<DdaTransacao>();
            var errosProcessamento = new List<string>();

            if (origemDeImportacaoDeDdaApi == null || !origemDeImportacaoDeDdaApi.Any()) {
                // In the file branch a file name and a configured DDA layout are both mandatory,
                // and failures here propagate as exceptions instead of being collected as
                // messages.
                if (string.IsNullOrEmpty(fileName)) throw new Exception("Arquivo não informado");
                if (string.IsNullOrEmpty(contrato?.CodigoDoLayoutDeDda?.Trim()))
                    throw new Exception("Nenhum Layout de Dda configurado para esse banco");

                var fileInfo = new FileInfo(fileName);
                //08-Verifica se o Arquivo Ja Existe...
                var hashDoArquivo = _servicoDeInfraArquivo.ObterHashCodeDoArquivo(fileName);
                ValidaSeExisteRetornoParaArquivo(fileName, fileInfo.CreationTime, contrato, hashDoArquivo);

                // 09-Le Arquivo Retorno...
                _ddaArquivo = new DdaArquivo {
                    LayoutDePagamento = contrato.CodigoDoLayoutDeDda
                };
                // Progress for a file import is reported as step 0 of 1, since the whole file is
                // read in one call.
                barraDeProgresso?.Invoke(0, 1, "Aguarde...Lendo os dados do arquivo [" + fileName + "].....");
                _ddaArquivo.LeiaArquivoDeDda(fileName);
                
                // First throws if the file produced no transactions; the bank codes are compared
                // as integers, so "001" and "1" are treated as the same bank, and a non-numeric
                // code throws a FormatException.
                var dadosDaTrasacao = _ddaArquivo.ListaDdaTransacao.First();
                var layout = int.Parse(dadosDaTrasacao.EmpresaConta.CodigoDoBanco);
                if (!int.Parse(contrato.CodigoDoBanco).Equals(layout)) throw new Exception("O arquivo não se refere ao banco selecionado, verifique o banco selecionado");
                // Every transaction receives the file name and date as read by _ddaArquivo, plus
                // the hash computed above.
                _ddaArquivo.ListaDdaTransacao.ForEach(t =>
                {
                    t.NomeDoArquivo = _ddaArquivo.NomeArquivo;
                    t.DataDoArquivo = _ddaArquivo.DataDoArquivo;
                    t.HashDoArquivo = hashDoArquivo;
                });
                
                listaDdatransacao.AddRange(_ddaArquivo.ListaDdaTransacao);
            } else {
                // Contracts and API parameters for all origins are loaded in two bulk calls
                // instead of one call per origin.
                var codigosDosContratos =
                    origemDeImportacaoDeDdaApi.Select(x => x.Contrato.Codigo).ToList();
                var contratos = _servicoDoContrato.ObterPor(codigosDosContratos.ToArray(), false);
                var parametrosDda = _todosOsContratoBancarioDePagamentoParametroApi.ObterPor(codigosDosContratos);
                var i = 0;
                var importadoComSucesso = 0;
                // Throttling: i counts origins including skipped ones, and when it reaches 20 the
                // thread sleeps 15000 ms and i resets, so the 20th, 40th, 60th origin each wait
                // before their request.
                var limiteDeRequisicoes = 20;
                var intervaloDeEspera = 15000;
                var cont = 0;
                foreach (var origemImportacaoDda in origemDeImportacaoDeDdaApi) {
                    cont++;
                    // The contract argument is replaced by the freshly loaded contract for this
                    // origin, so later updates apply to that instance.
                    contrato = contratos.FirstOrDefault(c => c.Codigo == origemImportacaoDda.Contrato.Codigo);
                    try {
                        i++;
                        if (i >= limiteDeRequisicoes) {
                            Thread.Sleep(intervaloDeEspera);
                            i = 0;
                        }
                        //01-Verifica se o Arquivo Ja Existe...caso seja apenas em uma Api
                        if (!string.IsNullOrEmpty(origemImportacaoDda.DdaOnlineApi?.TemplateNomeArquivo)) {
                            if (!contrato.PermitirImportarArquivosComMesmoNome) {
                                try {
                                    var NomeArquivo = ObterTemPlateNomeArquivo(
                                        origemImportacaoDda.DdaOnlineApi?.TemplateNomeArquivo,
                                        origemImportacaoDda.DataVencimentoInicial, (origemImportacaoDda.BancoCodigo),
                                        origemImportacaoDda.DdaOnlineApi.CodigoApi);
                                    // No hash is passed, so this check always uses the file name
                                    // and the initial due date.
                                    ValidaSeExisteRetornoParaArquivo(NomeArquivo, origemImportacaoDda.DataVencimentoInicial, contrato);
                                }
                                catch (Exception e) {
                                    errosProcessamento.Add(
                                        $"Erro [{e.Message}] no processamento do WebService [{origemImportacaoDda.BancoCodigo} - {origemImportacaoDda.BancoNome}], vencimento [{origemImportacaoDda.DataVencimentoInicial:dd/MM/yyyy} - {origemImportacaoDda.DataVencimentoFinal:dd/MM/yyyy}]");
                                    continue;
                                }
                            }
                        }

                        // _ddaOnline is shared across iterations, so transactions from the
                        // previous origin must be cleared before filling it again.
                        _ddaOnline.DdaTransacoes.Clear();

                        // 02-Preenche os Dados do DDA On...
                        _ddaOnline.BancoCodigo = origemImportacaoDda.BancoCodigo;
                        _ddaOnline.ChaveAutenticacao1 = origemImportacaoDda.ChaveAutenticacao1Api;
                        _ddaOnline.ChaveAutenticacao2 = origemImportacaoDda.ChaveAutenticacao2Api;
                        _ddaOnline.ChaveAutenticacao3 = origemImportacaoDda.ChaveAutenticacao3Api;
                        _ddaOnline.DataInicial = origemImportacaoDda.DataVencimentoInicial;
                        _ddaOnline.DataFinal = origemImportacaoDda.DataVencimentoFinal;
                        _ddaOnline.CodigoApi = origemImportacaoDda.VersaoApi;
                        _ddaOnline.WsUriRegistro = origemImportacaoDda.UrlProcessoApi;
                        _ddaOnline.WsUriToken = origemImportacaoDda.UrlTokenApi;
                        _ddaOnline.Token = origemImportacaoDda.TokenApi;
                        _ddaOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)origemImportacaoDda.TipoAmbienteApi;
                        _ddaOnline.Sacado = ObterSacado(contrato);
                        _ddaOnline.ContaSacado = ObterContaSacado(contrato);
                        // The last registry number is handed to the client here and read back
                        // after the request, then saved on the contract.
                        _ddaOnline.NrUltimoRegistro = contrato.DdaNrUltimoRegistroApi;

                        //03-Lê Parametros da Api
                        contrato.ParametrosApi = parametrosDda.Where(p => p.ContratoCodigo == contrato.Codigo).ToList();

                        // A new list is created for each origin so that parameters from an earlier
                        // contract do not carry over.
                        _ddaOnline.ParametrosApi = new List<IParametroApi>();
                        contrato.ParametrosApi.ForEach(p => { _ddaOnline.ParametrosApi.Add(new ParametroApi { Nome = p.Nome, Valor = p.Valor }); });

                        //04-Configura e Lê o Certificado digital
                        PreencherCertificadoDdaSeNecessario(contrato, origemImportacaoDda.DdaOnlineApi, _ddaOnline);

                        // Progress is reported as the 1-based position of this origin out of the
                        // total number of origins.
                        barraDeProgresso?.Invoke(cont, origemDeImportacaoDeDdaApi.Count,
                            $"Aguarde...Fazendo a requisição no WebService [{origemImportacaoDda.BancoCodigo} - {origemImportacaoDda.BancoNome}] para o Vencimento [[{origemImportacaoDda.DataVencimentoInicial:dd/MM/yyyy} - {origemImportacaoDda.DataVencimentoFinal:dd/MM/yyyy}]]...");

                        //06-Envia para a API
                        _ddaOnline.ProcessarNoWebService(new List<IDocumento>(), EnumTipoProcessoWebService.ConsultaRastreamentoDda);

                        // Contract state is saved before the result is inspected, so the registry
                        // number and authentication key are persisted even when the query returns
                        // nothing; token, validity and refresh token are saved only when the API
                        // enables ExibirGravarValidadeToken.
                        contrato.DdaNrUltimoRegistroApi = _ddaOnline.NrUltimoRegistro;
                        if (origemImportacaoDda.DdaOnlineApi.ExibirGravarValidadeToken) {
                            contrato.DdaTokenApi = _ddaOnline.Token;
                            contrato.DdaValidadeTokenApi = _ddaOnline.ValidadeToken;
                            contrato.DdaRefreshTokenApi = _ddaOnline.RefreshToken;
                        }
                        contrato.DdaChaveAutenticacao3Api = _ddaOnline.ChaveAutenticacao3;
                        _servicoDoContrato.AtualizarDadosDdaApi(contrato);

                        // An empty result skips the origin and does not count as a success.
                        if (_ddaOnline.DdaTransacoes.Count <= 0) continue;
                        if (!contrato.PermitirImportarArquivosComMesmoNome) {
                            // The post-request check uses the name and date reported by the API
                            // and the origin's own contract object; if it throws, this origin's
                            // transactions are discarded but its contract updates are already
                            // saved.
                            ValidaSeExisteRetornoParaArquivo(_ddaOnline.NomeDoArquivo, _ddaOnline.DataDoArquivo, origemImportacaoDda.Contrato);
                        }
                        listaDdatransacao.AddRange(_ddaOnline.DdaTransacoes);
                        importadoComSucesso++;
                    } catch (Exception e) {
                        errosProcessamento.Add(
                            $"Erro [{e.Message}] no processamento do WebService [{origemImportacaoDda.BancoCodigo} - {origemImportacaoDda.BancoNome}], vencimento [{origemImportacaoDda.DataVencimentoInicial:dd/MM/yyyy} - {origemImportacaoDda.DataVencimentoFinal:dd/MM/yyyy}]");
                    }
                }

                // When no origin produced transactions, one summary message is added using the
                // first origin's bank and date range, even if other origins already added their
                // own errors.
                if ((importadoComSucesso == decimal.Zero.To<int>())) {
                    OrigemDeImportacaoDeDdaApi origemDeDaApi = origemDeImportacaoDeDdaApi.FirstOrDefault();

                    errosProcessamento.Add(
                        $"Nenhum DDA foi importado para o WebService [{origemDeDaApi.BancoCodigo} - {origemDeDaApi.BancoNome}], vencimento [{origemDeDaApi?.DataVencimentoInicial:d} - {origemDeDaApi?.DataVencimentoFinal:d}]");
                }
            }
            return new Tuple<List<DdaTransacao>, List<string>>(listaDdatransacao, errosProcessamento);
        }

        private IEntidadeBancaria ObterSacado(ContratoBancarioDePagamento contrato) {
            // The branch name option is treated as false when payment parameters are not loaded.
            var utilizarNomeDaFilial = _parametrosPagamento != null && _parametrosPagamento.UtilizarNomeDaFilial;
            return _servicoDeFilial.ObterEntidadeFilial(contrato.CodigoDaFilial, contrato.CodigoCei, utilizarNomeDaFilial);
        }

        private IIdentificacaoDaContaCorrente ObterContaSacado(ContratoBancarioDePagamento contrato) {
            return _servicoDoContrato.ObterContaContratoSacado(contrato);
        }

        /// <summary>
        /// The hash-aware lookup is used only when the contract allows repeated names and a hash is
        /// supplied; the API path never supplies one, so it always checks by name and date.
        /// </summary>
        private void ValidaSeExisteRetornoParaArquivo(string fileName, DateTime dataDaOperadao, ContratoBancarioDePagamento contrato, string hashDoArquivo = null) {
            if (contrato.PermitirImportarArquivosComMesmoNome && !string.IsNullOrEmpty(hashDoArquivo)) {
                if (_todosDda.ExisteDdasParaOArquivoEBanco(contrato.Codigo, fileName, dataDaOperadao, hashDoArquivo))
                    throw new Exception("Arquivo " + fileName + " ja foi cadastrado para o Banco [" + contrato.DescricaoComContaEBanco + "]");
            }
            else {
                if (_todosDda.ExisteDdasParaOArquivoEBanco(contrato.Codigo, fileName, dataDaOperadao))
                    throw new Exception("Arquivo " + fileName + " ja foi cadastrado para o Banco [" + contrato.DescricaoComContaEBanco + "]");
            }
        }

        /// <summary>
        /// Fills the placeholders by exact, case-sensitive replacement; for example, bank "237" and
        /// API code "5" turn "{BancoCodigo}-{Layout}" into "237-5", and any unknown placeholder is
        /// left as is.
        /// </summary>
        private string ObterTemPlateNomeArquivo(string templateNomeArquivo, DateTime dataDaOperadao, string bancoCodigo, string codigoApi) {
            var NomeArquivoConsulta = templateNomeArquivo.Replace("{BancoCodigo}", bancoCodigo);
            NomeArquivoConsulta = NomeArquivoConsulta.Replace("{Layout}", codigoApi);
            // The date is formatted as yyyyMMdd, giving an eight-digit stamp with no separators.
            NomeArquivoConsulta = NomeArquivoConsulta.Replace("{VencimentoInicio}", dataDaOperadao.ToString("yyyyMMdd"));

            return NomeArquivoConsulta;
        }

        /// <summary>
        /// Code 0 is treated as no contract selected; the layout must both list the contract's bank
        /// code and match the contract's DDA layout code.
        /// </summary>
        private static void ValidaBancoContratoComBancoDoLayout(ContratoBancarioDePagamento contrato) {
            if (contrato.Codigo == 0) throw new Exception("Não há contrato selecionado para importação do Dda !");

            var layout = new LayoutsDePagamento().ObterTodosOsLayouts()
                .FirstOrDefault(x => x.CodigosDeBanco.Contains(contrato.CodigoDoBanco)
                                     && x.CodigoDoLayout == contrato.CodigoDoLayoutDeDda);
            if (layout == null) 
                throw new Exception("Layout de DDA [" + contrato.CodigoDoLayoutDeDda + 
                    "] não Autorizado para o banco [" + contrato.CodigoDoBanco + "] do Contrato !");
           
        }

        private List<Filial> ValidaFilialDoArquivo(List<DdaTransacao> dadosDaTrasacao, ContratoBancarioDePagamento contrato) {
            // An empty transaction list yields an empty branch list without querying the company
            // or branches.
            if (!dadosDaTrasacao.Any()) return new List<Filial>();

            var empresa = _detalhesDaEmpresa.Obter();
            // Shortcut: with multiple branches disabled, a first transaction whose registration
            // number equals the company CNPJ, ignoring symbols, maps to the company itself
            // converted into a branch.
            if (!empresa.MultiplasFiliaisAtivada &&
                dadosDaTrasacao.FirstOrDefault()?.EmpresaInscricao.RemovaSimbolos() == empresa.Cnpj.RemovaSimbolos()) {
                return new List<Filial> { empresa.ConvertEmpresaEmFilial() };
            }

            var todasFiliais = _todasAsFiliais.ObterTodas(null);

            // Distinct registration number and name pairs from the file; the same number appearing
            // under two names yields two entries.
            var dadosFiliais = dadosDaTrasacao?.GroupBy(x => new { x.EmpresaInscricao, x.EmpresaNome })
                .Select(x => new { x.Key.EmpresaInscricao, x.Key.EmpresaNome }).ToList();

            // A pair counts as unregistered when its number, ignoring symbols, matches neither the
            // CNPJ nor the CPF of any branch.
            var filiaisNaoCadastradas = dadosFiliais?.Where(x =>
                todasFiliais.All(f => f.Cnpj.RemovaSimbolos() != x.EmpresaInscricao.RemovaSimbolos() && f.Cpf.RemovaSimbolos() != x.EmpresaInscricao.RemovaSimbolos())).ToList();


            var listaDeFiliaisNaoCadastradas = filiaisNaoCadastradas != null && filiaisNaoCadastradas.Any()
                ? string.Join(",", filiaisNaoCadastradas.Select(x => $"{x.EmpresaInscricao?.Trim()} - {x.EmpresaNome?.Trim()}"))
                : "";

            // Unregistered branches abort the import unless the contract is set to skip DDA
            // batches from them; in that case processing continues with the branches that were
            // found.
            if (filiaisNaoCadastradas != null && filiaisNaoCadastradas.Any() && !contrato.NaoImportarLotesDdaDeFiliaisNaoCadastradas)
                throw new Exception($"Existem filiais de [CNPJ /Nome] no arquivo [{listaDeFiliaisNaoCadastradas}] não encontrada no SAP!");

            var cnpjsDoArquivo =
                dadosFiliais?.Select(x => x.EmpresaInscricao.RemovaSimbolos()).ToList();
            // Branches are matched against the file's numbers by either CNPJ or CPF, and the
            // method throws if none match.
            var result = todasFiliais
                .Where(f => cnpjsDoArquivo.Contains(f.Cnpj.RemovaSimbolos()) || cnpjsDoArquivo.Contains(f.Cpf.RemovaSimbolos()))
                .ToList();
            if (!result.Any())
                throw new Exception($"Nenhuma das filiais de [CNPJ /Nome] no arquivo [{listaDeFiliaisNaoCadastradas}] foram encontradas no SAP!");
            return result;
        }

        /// <summary>
        /// Returns only the DDAs that failed to link, each as a copy carrying the error text;
        /// successful items are not returned, so an empty result means every link succeeded.
        /// </summary>
        public List<Dda> VinculaPagamentoNoDda(List<Dda> listaDeDdas, Action<int> acaoProgresso = null) {
            var result = new List<Dda>();
            var cont = 0;
            foreach (var d in listaDeDdas) {
                try {
                    VinculaPagamentoAoDda(d);
                }
                catch (Exception e) {
                    // The error is stored on a copy so the caller's item is left unchanged.
                    Dda copia = d.Copy();
                    copia.ErroVinculo = e.Message.RemoveCharacter("\r\n", " ");
                    result.Add(copia);
                }
                // The callback receives the count before incrementing, so it sees 0, 1, 2 and so
                // on, one call for each DDA whether or not it failed.
                acaoProgresso?.Invoke(cont++);
            }
            return result;
        }
    }
}
