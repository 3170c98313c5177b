/*
 * Runs the FitBank statement query and turns the reply into reconciliation transactions.
 * ProcessarNoWebService handles only the statement process. It resets the saved JSON list, copies
 * connection data into the communicator, then queries once per distinct branch tax number. Each
 * query builds a JSON body, posts it and converts the response by HTTP status into a success or
 * error object. It then either appends ExtratoTransacao items and sets the file name and date, or
 * throws with the bank's code and message. The communicator, API descriptor and layout are created
 * in the constructor and shared by all calls.
 */
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoFitBank.ApiExtrato;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json.Linq;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10
{
    public class RetornoExtratoBancarioOnlineBancoFitBankV1 : BaseExtratoBancarioOnline
    {
        /// <summary>
        /// Supplies the Subtype-to-category dictionary used by ObterTipoLancamento.
        /// </summary>
        private readonly ApiExtratoBancoFitBankLayout _layoutBancario;

        /// <summary>
        /// Success arrives as text, so it is compared with these exact strings. Any other value,
        /// such as null or True, matches neither case and falls through to the default branch.
        /// </summary>
        private const string RetornoSucesso = "true";

        private const string RetornoErro = "false";

        public RetornoExtratoBancarioOnlineBancoFitBankV1()
        {
            ComunicadorWebService = new ExtratoBancarioOnlineBancoFitBankComunicadorV1();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBancoFitBankApiV1();
            _layoutBancario = new ApiExtratoBancoFitBankLayout();
        }

        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    // Reset before the queries so the list holds only this run's replies;
                    // ConverteRetornoEmResposta appends one per successful response.
                    ExtratoBancarioOnline.JsonsRetorno = new List<string>();
                    // Must run before ConsultarExtrato, which needs the URI, keys and parameters
                    // already set on the communicator.
                    PreencherDadosParaComunicacao();
                    ConsultarExtrato();
                    // ExtratoTransacoes is filled as a side effect of the queries above.
                    return ExtratoTransacoes;

                default:
                    var mensagemDeErro = string.Format("Processo [{0}] não implementado para o banco [{1}]!", EnumExtention.GetDescription(ProcessoWebService), ExtratoBancarioOnlineApi.BancoCodigo);
                    throw new Exception(mensagemDeErro);
            }
        }

        private void ConsultarExtrato()
        {
            // An empty account list stops the run before any request is sent.
            if (!ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhum uma conta bancária configurada para a consulta na API");

            // Accounts sharing a branch tax number are queried once, using the first account of
            // the group. For example, three accounts under two tax numbers give two requests. That
            // first account is also the fallback for branch and account in the mapping.
            var contasPorCpfCnpj = ExtratoBancarioOnline.ContasApi.GroupBy(x => x.CpfCnpjDaFilial);

            foreach (var conta in contasPorCpfCnpj)
            {
                var contaApi = conta.FirstOrDefault();

                ExecutarConsulta(contaApi);
            }
        }

        private void ExecutarConsulta(ContasApi contaApi)
        {
            // Only the date part is sent, formatted as day/month/four-digit year.
            var dataInicial = ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("dd/MM/yyyy");
            var dataFinal = ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("dd/MM/yyyy");
            var data = ObterJsonExtratoAPi(dataInicial, dataFinal, contaApi);

            // Always a POST. The FitBank method name travels in the body, not the URL.
            var retornoWs = ComunicadorWebService.ExecutarRequisicao(Method.POST, data);
            PreencherDadosDaRespostaConsulta(retornoWs, contaApi);
        }

        private static string ObterCpfCnpjFilial(ContasApi contaApi)
        {
            // A null tax number still produces a request, with an empty TaxNumber, instead of
            // failing here.
            return contaApi.CpfCnpjDaFilial?.Trim().RemovaSimbolos() ?? string.Empty;
        }

        private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            switch (resposta)
            {
                // Each entry becomes one transaction. Agencia falls back to the configured account
                // when the reply has no branch. Conta is BankAccount-BankAccountDigit only when
                // BankAccount is filled; for example, 12345 and 6 give 12345-6.
                case RetornoSucessoBancoFitBankExtratoV1 respostaSucesso when respostaSucesso.Success == RetornoSucesso:
                    respostaSucesso.Extratos.ForEach(extrato =>
                    {
                        // Keeps the text before 'T', so a yyyy-MM-ddThh:mm:ss timestamp is read by
                        // its date alone. The same date fills both DataLancamento and
                        // DataContabil.
                        var dataLancamento = extrato.EntryDate.Split('T')[0].ConverteStringParaData("yyyy-MM-dd");

                        // ValorLancamento is made positive, so direction comes only from
                        // TipoLancamento, which is looked up by Subtype. Documento is cut to 50
                        // characters by MaxLength.
                        ExtratoTransacoes.Add(new ExtratoTransacao()
                        {
                            Banco = ExtratoBancarioOnline.BancoCodigo,
                            Agencia = (extrato.BankBranch ?? contaApi.Agencia),
                            Conta = string.IsNullOrEmpty(extrato.BankAccount) ? contaApi.Conta : extrato.BankAccount + "-" + extrato.BankAccountDigit,
                            DataLancamento = dataLancamento,
                            Documento = extrato.DocumentNumber.MaxLength(50),
                            ValorLancamento = Math.Abs(extrato.EntryValue.ConvertTo2Decimal()),
                            Historico = extrato.Details,
                            Ocorrencia = extrato.Type,
                            TipoLancamento = ObterTipoLancamento(extrato.Subtype),
                            TipoOcorrencia = extrato.Subtype,
                            DataContabil = dataLancamento,
                            Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                            TipoOperacaoVemDoArquivo = true

                        });
                    });

                    // Runs after each successful group, so with several groups the name and date
                    // are set repeatedly, with the same values each time.
                    PreencherNomeEDataDoArquivo();
                    break;

                // A reply with Success "false" is an error even under HTTP 200 or 201. Validation
                // messages are preferred over Message. For example, Code 400 with messages a and b
                // gives "400 - a, b".
                case RetornoSucessoBancoFitBankExtratoV1 respostaComErro when respostaComErro.Success == RetornoErro:
                    var mensagensDeErro = respostaComErro.Validation?.SelectMany(x => x?.Value).ToList();
                    // A missing or empty validation list falls back to Message, and to empty text
                    // when Message is null.
                    var descricaoMensagendeErro = mensagensDeErro == null || !mensagensDeErro.Any() ? respostaComErro.Message ?? string.Empty : string.Join(", ", mensagensDeErro);
                    var mensagem = (respostaComErro.Code ?? string.Empty) + " - " + descricaoMensagendeErro;

                    throw new Exception(mensagem);

                // Non-2xx responses arrive here from TrataErro. With an empty body, Code is the
                // HTTP status number, e.g. "503 - " followed by the transport error or the status
                // description.
                case RetornoErroBancoFitBankExtratoV1 respostaErro:
                    var mensagemErro = (respostaErro.Code ?? string.Empty) + " - " + (respostaErro.Message ?? string.Empty);
                    throw new Exception(mensagemErro);

                default:
                    // Reached for a success-shaped reply whose Success is neither exact string.
                    // The message then comes from the transport layer, not the reply.
                    var restResponse = (IRestResponse)retorno;
                    throw new Exception(restResponse.ErrorMessage ?? restResponse.StatusDescription);
            }
        }

        private int ObterTipoLancamento(string codigoTipoLancamento)
        {
            // Subtype must be a key of the layout's dictionary; no default is applied here.
            var dicionario = _layoutBancario.ObterSituacaoDasCategorias();
            var tipoLancamento = dicionario[codigoTipoLancamento];
            return tipoLancamento;
        }

        private object ObterJsonExtratoAPi(string dataInicial, string dataFinal, ContasApi contaApi)
        {
            var cpfCnpjFilial = ObterCpfCnpjFilial(contaApi);
            // Compared with each configured name after RemovaEspacos and upper-casing, so the
            // casing of the configured name does not matter.
            var partnerId = ObterValorDosParametrosApi("PARTNERID".ToUpper());
            var businessUnitId = ObterValorDosParametrosApi("BUSINESSUNITID".ToUpper());

            // Body of the FitBank call. The dates are dd/MM/yyyy strings and TaxNumber is the
            // cleaned branch document.
            var json = new JsonObject()
                {
                   { "Method", "GetAccountEntryPaged"},
                   { "PartnerId", partnerId },
                   { "BusinessUnitId", businessUnitId },
                   { "TaxNumber", cpfCnpjFilial },
                   { "StartDate", dataInicial },
                   { "EndDate", dataFinal }
                };

            return json;
        }

        private string ObterValorDosParametrosApi(string parametroPartnerId)
        {
            // A missing parameter yields an empty string rather than an error, and the request is
            // still sent.
            return ComunicadorWebService.ParametrosApi.FirstOrDefault(p => p.Nome.RemovaEspacos().ToUpper() == parametroPartnerId)?.Valor ?? string.Empty;
        }

        private void PreencherNomeEDataDoArquivo()
        {
            // Example: code 450 and layout 450_EXTR_V1.0 give
            // ExtratoBancario-450-450_EXTR_V1.0-<start yyyyMMdd>-<branch>-<account>.json. Branch
            // and account come from the first configured account, even when several were queried.
            var nomeArquivo = ExtratoBancarioOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);
            nomeArquivo = nomeArquivo.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
            nomeArquivo = nomeArquivo.Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString(@"yyyyMMdd"));
            var primeirConta = ExtratoBancarioOnline.ContasApi.FirstOrDefault();
            nomeArquivo = nomeArquivo.Replace("{Agencia}", primeirConta?.Agencia ?? string.Empty);
            nomeArquivo = nomeArquivo.Replace("{Conta}", primeirConta?.Conta ?? string.Empty);

            ExtratoBancarioOnline.PreencherNomeDoArquivo(nomeArquivo);

            ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
        }

        private object ConverteRetornoEmResposta(object retorno)
        {
            // The object from the communicator is treated as an IRestResponse.
            var restResponse = (IRestResponse)retorno;
            // Only 200 and 201 are parsed as success. Any other status, including 0 when no
            // response arrived, goes to TrataErro.
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    var retornoRespostaSucesso = Newtonsoft.Json.JsonConvert.DeserializeObject<RetornoSucessoBancoFitBankExtratoV1>(restResponse.Content);
                    // Saves Entry with its outer quotes and every backslash removed, e.g.
                    // "[{\"a\":1}]" becomes [{"a":1}]. With no Entry, the whole body is saved.
                    var json = string.IsNullOrEmpty(retornoRespostaSucesso.Entry) ? restResponse.Content : retornoRespostaSucesso.Entry.TrimStart('\"').TrimEnd('\"').Replace("\\", "");
                    ExtratoBancarioOnline.JsonsRetorno.Add(json);
                    return retornoRespostaSucesso;

                default:
                    return TrataErro(restResponse);
            }
        }

        [ExcludeFromCodeCoverage]
        private void PreencherDadosParaComunicacao()
        {
            // Copies connection data from the statement onto the communicator used by
            // ExecutarRequisicao.
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
            ComunicadorWebService.ParametrosApi = ExtratoBancarioOnline.ParametrosApi;
        }

        [ExcludeFromCodeCoverage]
        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            // The transactions are already gathered in ExtratoTransacoes, so the statement object
            // is returned unchanged.
            return ExtratoBancarioOnline;
        }

        [ExcludeFromCodeCoverage]
        protected override object TestarComunicacaoComunicacao()
        {
            // Returns an error text instead of throwing, so callers of the communication test
            // receive a message.
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        internal static RetornoErroBancoFitBankExtratoV1 TrataErro(IRestResponse restResponse)
        {
            // With a body, the error is read from it as JSON and the raw body is kept in
            // JsonRetorno. Without a body, the HTTP status number and the transport message stand
            // in; for example, 503 with no body gives Code "503".
            var respostaErro = new RetornoErroBancoFitBankExtratoV1();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                respostaErro = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroBancoFitBankExtratoV1>(restResponse);
                respostaErro.JsonRetorno = restResponse.Content;
                return respostaErro;
            }
            else
            {
                respostaErro.Code = restResponse.StatusCode.To<int>().ToString();
                respostaErro.Message = restResponse.ErrorMessage ?? restResponse.StatusDescription;
                return respostaErro;
            }
        }

        [ExcludeFromCodeCoverage]
        protected internal override object Credenciamento()
        {
            // The descriptor declares TipoCredenciamento Nenhum, so any credentialing request
            // fails here.
            throw new Exception("API não possuir credecimento!");
        }
    }
}
