/*
 * Fetches bank statement entries for configured accounts from a JSON web API and turns them into
 * ExtratoTransacao records. ExtratoBancarioOnlineBeldeLorApiV1 holds fixed settings such as
 * endpoints, form labels, categories and the file-name template,
 * ExtratoBancarioOnlineBeldeLorComunicadorV1 does the HTTP calls, and
 * RetornoExtratoBancarioOnlineBeldeLorV1 drives the flow. A statement query first obtains an OAuth
 * client-credentials token with the communicator pointed at the token URI, then repoints it at the
 * statement URI and requests each account page by page until numeroPaginaProximo is zero.
 * Successful pages append transactions and raw JSON to lists shared through the base class, and
 * error responses are raised as exceptions carrying a code and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using ConvertExtentions = MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10
{
    /// <summary>
    /// Static description of this API: the flags and labels control which credential fields the
    /// configuration form shows, and CodigoApi and BancoCodigo also feed the generated file name.
    /// </summary>
    public class ExtratoBancarioOnlineBeldeLorApiV1 : IExtratoBancarioOnlineApi
    {
        public ExtratoBancarioOnlineBeldeLorApiV1()
        {
            ParametrosApi = new List<IParametroApi>();
            ContasApi = new List<ContasApi>();
        }
        public string CodigoApi => "001_EXTR_V1.0";
        public string DescricaoApi => "BeldeLor Extrato Online V1.0";
        public string BancoCodigo => "001";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://oauth.bb.com.br/oauth/token";
        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Extrato Bancário";
        public string UriRegistro => "https://api-extratos.bb.com.br/extratos/v1";
        public string UriRegistroTeste => "https://api.hm.bb.com.br/extratos/v1";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Client Id and Client Secret become the Basic credentials of the token request; the third
        /// key is disabled here even though the communicator copies it.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "AppKey";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// Placeholders are replaced one by one in PreencherNomeEDataDoArquivo, with {Layout}
        /// taking CodigoApi and {DataOperacao} the initial date as yyyyMMdd.
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";

        /// <summary>
        /// Each category uses the integer value of an ExtratoTipoDebitoCreditoEnum member, as a
        /// string in Codigo and as an int in Situacao, matching what ObterTipoLancamento stores in
        /// TipoLancamento.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            return new List<CategoriaConciliacao>()
            {
                new CategoriaConciliacao() {Codigo = ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.NaoInformado).ToString(), Descricao = "Não Informado", Situacao =ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.NaoInformado)},
                new CategoriaConciliacao() {Codigo = ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.Credito).ToString(), Descricao = "Crédito", Situacao =ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.Credito)},
                new CategoriaConciliacao() {Codigo = ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.Debito).ToString(), Descricao = "Debito", Situacao =ConvertExtentions.To<int>( ExtratoTipoDebitoCreditoEnum.Debito)}
            };
        }

        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }
        /// <summary>
        /// No credentialing step exists, which is why Credenciamento in the processing class
        /// throws.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => string.Empty;
        public bool HabilitaCredenciamento => false;
    }

    /// <summary>
    /// Holds connection state that callers set before each call; WsBaseUri is reused, pointing at
    /// the token endpoint for ObterToken and at the statement endpoint for ExecutarRequisicao.
    /// </summary>
    public class ExtratoBancarioOnlineBeldeLorComunicadorV1 : IExtratoBancarioOnlineComunicador, IComunicadorComSimulacao
    {
        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }
        /// <summary>
        /// Sent as a header only when TipoDeAmbiente is Teste.
        /// </summary>
        private static string MciPadraoTeste => "178961031";
        /// <summary>
        /// Returns either TokenBeldeLorExtrato on HTTP 200 or ErroTokenBeldeLorExtratoApi for any
        /// other status, so callers must check the runtime type; with a simulation set it throws
        /// instead of calling.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // Builds the HTTP Basic value, base64 of UTF-8 "clientId:clientSecret".
            var strAutenticacao = ChaveAutenticacao1 + ":" + ChaveAutenticacao2;
            var strBase64Autenticacao = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(strAutenticacao));

            var client = new RestClient(WsBaseUri);
            var requestApi = new RestRequest(Method.POST);
            requestApi.AddHeader("Authorization", "Basic " + strBase64Autenticacao);
            requestApi.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // Form-encoded client_credentials grant restricted to the extrato-info scope; no
            // client certificate is attached to this request.
            requestApi.AddParameter("grant_type", "client_credentials");
            requestApi.AddParameter("scope", "extrato-info");
            var response = client.Execute(requestApi);

            object r;
            if (response.StatusCode != HttpStatusCode.OK)
                r = new JsonDeserializer().Deserialize<ErroTokenBeldeLorExtratoApi>(response);
            else
                r = new JsonDeserializer().Deserialize<TokenBeldeLorExtrato>(response);

            return r;
        }

        /// <summary>
        /// Returns the raw IRestResponse, left for the caller to interpret; the body argument is
        /// not used by this method.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The request is built before the simulation check, so a simulation receives the same
            // headers, including the test header, that a real call would send.
            var requestApi = CriarRequisicao(method);

            if (Simulacao != null)
                return Simulacao.Responder(requestApi);

            var uri = ObterUriDaRequisicao(complementoUrl);
            // The configured certificate is attached as a client certificate on every statement
            // request.
            var client = new RestClient(uri)
            {
                ClientCertificates = new X509CertificateCollection() { Certificado }
            };
            var response = client.Execute(requestApi);
            return response;
        }

        private RestRequest CriarRequisicao(Method method)
        {
            var requestApi = new RestRequest(method) { RequestFormat = WsFormat };
            // Token already holds the full scheme and value, such as "Bearer xyz", as composed in
            // ObterEPreencherTokenSeNecessario.
            requestApi.AddHeader("Authorization", Token);
            requestApi.AddHeader("x-bb-portal-devx-cnpj-parceiro", "<CNPJ-DO-PARCEIRO>");
            requestApi.AddHeader("Accept", "application/json");

            AdicionarMciDeTesteSeNecessario(requestApi);

            return requestApi;
        }

        /// <summary>
        /// complementoUrl is appended verbatim, so it must begin with "/" and carry its own query
        /// string.
        /// </summary>
        private string ObterUriDaRequisicao(string complementoUrl)
        {
            return string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
        }

        private void AdicionarMciDeTesteSeNecessario(IRestRequest requestApi)
        {
            if (TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste)
                return;

            requestApi.AddHeader("x-br-com-bb-ipa-mciteste", MciPadraoTeste);
        }
    }

    /// <summary>
    /// Orchestrates a statement query on top of BaseExtratoBancarioOnline, using the communicator
    /// and API description created in the constructor.
    /// </summary>
    public class RetornoExtratoBancarioOnlineBeldeLorV1 : BaseExtratoBancarioOnline
    {
        /// <summary>
        /// Application key chosen by environment and sent as the gw-dev-app-key query parameter on
        /// every statement request.
        /// </summary>
        private string  AplicacaoId => ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? 
            "<APP-KEY-TESTE>" : "<APP-KEY-PRODUCAO>";
        /// <summary>
        /// Page number for the next request; it starts at "1" and is overwritten after each
        /// successful page, with empty meaning no further page.
        /// </summary>
        private string NrPaginaSolicitacao = "1";
        public RetornoExtratoBancarioOnlineBeldeLorV1()
        {
            ComunicadorWebService = new ExtratoBancarioOnlineBeldeLorComunicadorV1();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBeldeLorApiV1();
        }

        /// <summary>
        /// Only ConsultarExtratoBancario is handled; any other process raises an exception naming
        /// the process and bank code.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    {
                        // Returns null on success or a "error - description" text on failure.
                        var retornoFalha = ObterEPreencherTokenSeNecessario();

                        // On token failure an error with the token message is raised without
                        // querying.
                        if (!string.IsNullOrEmpty(retornoFalha))
                            throw new Exception(retornoFalha);

                        // Must be initialised before ConsultarExtrato, since
                        // ConverteRetornoEmResposta adds each successful JSON body to this list.
                        ExtratoBancarioOnline.JsonsRetorno = new List<string>();

                        // Runs after the token step because that step pointed WsBaseUri at the
                        // token endpoint; this resets it to the statement endpoint and copies the
                        // new token.
                        PreencherDadosParaComunicacao();
                        ConsultarExtrato();
                        return ExtratoTransacoes;
                    }
                default:
                    throw new Exception(
                        $"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{ExtratoBancarioOnlineApi.BancoCodigo}]!");
            }
        }

        private void ConsultarExtrato()
        {
            // An empty account list is rejected before any request is made.
            if (!this.ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhum uma conta bancária configurada para a consulta na API");

            foreach (var contaApi in ExtratoBancarioOnline.ContasApi)
            {
                ExecutarConsulta(contaApi);
            }
        }

        /// <summary>
        /// Requests one page for an account and, through PreencherDadosDaRespostaConsulta, recurses
        /// for the following pages; the first call per account omits the page number.
        /// </summary>
        private void ExecutarConsulta(ContasApi contaApi, bool requisicaoComPaginacao = false)
        {
            // Dates are sent as ddMMyyyy without leading zeros, so a day below 10 yields seven
            // digits, for example "05…" becomes "5…".
            var dataInicial = ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("ddMMyyyy")?.TrimStart('0');
            var dataFinal = ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("ddMMyyyy")?.TrimStart('0');
            var agencia = ObterAgencia(contaApi);
            var conta = ObterConta(contaApi);
                     
            var complementoUrlNormal = $"/conta-corrente/agencia/{agencia}/conta/{conta}?gw-dev-app-key={AplicacaoId}" +
                                       $"&dataInicioSolicitacao={dataInicial}&dataFimSolicitacao={dataFinal}";
            
            // Same as the normal URL plus numeroPaginaSolicitacao taken from the field set by the
            // previous page.
            var complementoUrlComPaginacao = $"/conta-corrente/agencia/{agencia}/conta/{conta}?gw-dev-app-key={AplicacaoId}&numeroPaginaSolicitacao={NrPaginaSolicitacao}" +
                                             $"&dataInicioSolicitacao={dataInicial}&dataFimSolicitacao={dataFinal}";
            
            var url = requisicaoComPaginacao ? complementoUrlComPaginacao :  complementoUrlNormal;
                      
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, url);

            PreencherDadosDaRespostaConsulta(retorno, contaApi);
        }

        /// <summary>
        /// In the test environment fixed agency and account values replace the configured ones; in
        /// production the part before "-" is taken with leading zeros removed, so "0012345-6"
        /// becomes "12345".
        /// </summary>
        private string ObterConta(ContasApi contaApi)
        {
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ?
                "1348" : contaApi.Conta.Split('-')[0].TrimStart('0');
        }

        private string ObterAgencia(ContasApi contaApi)
        {
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ?
                "1505" : contaApi.Agencia.Split('-')[0].TrimStart('0');
        }

        /// <summary>
        /// Converts the response, stores the page's entries and decides whether to fetch another
        /// page for the same account.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            switch (resposta)
            {
                case RetornoSucessoBeldeLorExtratoV1 retornoExtrato:
                    {
                        // Example: numeroPaginaProximo 3 gives "3" and triggers a request for page
                        // 3, while 0 gives "0", trimmed to empty, which ends the loop.
                        NrPaginaSolicitacao = retornoExtrato.numeroPaginaProximo.ToString();
                        NrPaginaSolicitacao = NrPaginaSolicitacao.TrimStart('0');

                        retornoExtrato.listaLancamento.ForEach(extrato =>
                        {
                            // One transaction per entry; the date is padded back to eight digits
                            // so a seven-digit value such as "5032024"-style still parses as
                            // ddMMyyyy, and the document is limited to 50 characters.
                            var trans = new ExtratoTransacao()
                            {
                                Banco = ExtratoBancarioOnline.BancoCodigo,
                                Agencia = contaApi.Agencia,
                                Conta = contaApi.Conta,
                                DataLancamento = extrato.dataLancamento.PadLeft(8, '0').ConverteStringParaData("ddMMyyyy"),
                                Documento = extrato.numeroDocumento.MaxLength(50),
                                ValorLancamento = extrato.valorLancamento,
                                Historico = extrato.textoDescricaoHistorico,
                                Ocorrencia = extrato.textoDescricaoHistorico,
                                TipoLancamento = ObterTipoLancamento(extrato),
                                TipoOcorrencia = extrato.codigoHistorico,
                                Inscricao = ExtensoesDeString.RemovaSimbolos(contaApi.CpfCnpjDaFilial).NoSpaces(),
                                TipoOperacaoVemDoArquivo = true,
                                TextoInformacaoComplementar = extrato.textoInformacaoComplementar
                            };
                            // The accounting date is set equal to the posting date.
                            trans.DataContabil = trans.DataLancamento;
                            ExtratoTransacoes.Add(trans);
                        });

                        // Runs after every successful page, so the name is rewritten each time
                        // with the same values.
                        PreencherNomeEDataDoArquivo();
                        break;
                    }
                case RetornoErroBeldeLorExtratoV1 erroBeldeLorExtratoV1:
                    {
                        // Uses only the first error; with no errors the message is just " - ".
                        var msg = erroBeldeLorExtratoV1.erros?.FirstOrDefault()?.codigo + " - " + erroBeldeLorExtratoV1.erros?.FirstOrDefault()?.mensagem;
                        throw new Exception(msg);
                    }
            }

            // Reached only after a successful page, because the error case throws; recursion
            // continues while a next page number remains.
            if (!string.IsNullOrEmpty(NrPaginaSolicitacao))            
                ExecutarConsulta(contaApi, true);
        }

        /// <summary>
        /// Returns the integer of the classification enum: not informed for missing sign, reversals
        /// (indicator "2"), history code "0" or history code "999"; otherwise "D" means debit and
        /// any other sign means credit.
        /// </summary>
        private int ObterTipoLancamento(ListaLancamento extrato)
        {
            var lancamentoDeEstorno = extrato.indicadorTipoLancamento == "2";
            const string varCodigoDeTarifa = "0";
            const string varCodigoDeRetornoBloqueioBaseado = "999";
            var tipoNaoInformado =
                string.IsNullOrEmpty(extrato.indicadorSinalLancamento) ||
                lancamentoDeEstorno ||
                extrato.codigoHistorico == varCodigoDeTarifa ||
                extrato.codigoHistorico == varCodigoDeRetornoBloqueioBaseado;

            if (tipoNaoInformado)
                return ConvertExtentions.To<int>(ExtratoTipoDebitoCreditoEnum.NaoInformado);

            return extrato.indicadorSinalLancamento.Equals("D")
                ? ConvertExtentions.To<int>(ExtratoTipoDebitoCreditoEnum.Debito)
                : ConvertExtentions.To<int>(ExtratoTipoDebitoCreditoEnum.Credito);
        }

        /// <summary>
        /// Builds the file name from the template using the first configured account, even when
        /// several accounts are queried, and records the initial date as the file date.
        /// </summary>
        private void PreencherNomeEDataDoArquivo()
        {
            var nome = ExtratoBancarioOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);
            nome = nome.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
            nome = nome.Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));
            var contaApi = ExtratoBancarioOnline.ContasApi.FirstOrDefault();
            nome = nome.Replace("{Agencia}", contaApi?.Agencia ?? string.Empty);
            nome = nome.Replace("{Conta}", contaApi?.Conta ?? string.Empty);
            ExtratoBancarioOnline.PreencherNomeDoArquivo(nome);
            ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
        }

        /// <summary>
        /// Maps the HTTP status to either a success or an error object; the response is expected to
        /// be an IRestResponse.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var response = (IRestResponse)retorno;
            switch ((int)response.StatusCode)
            {
                case 200:
                case 201:
                    {
                        // Strips surrounding quotes and every backslash so a JSON body delivered
                        // as an escaped string parses as an object.
                        var conteudoDoRetorno = response.Content.TrimStart('"').TrimEnd('"').Replace(@"\", "");
                        var resposta = JsonConvert.DeserializeObject<RetornoSucessoBeldeLorExtratoV1>(conteudoDoRetorno);
                        // The cleaned text, not the raw content, is kept in JsonsRetorno.
                        ExtratoBancarioOnline.JsonsRetorno.Add(conteudoDoRetorno);
                        return resposta;
                    }
                // For client errors the body is parsed as an error list and the first error's code
                // is replaced by the numeric HTTP status, such as "401".
                case 400: //Solicitação incorreta
                case 401: //Não autorizado
                case 403: //Falha na autenticação. Senha do cliente inválida.
                    {
                        var erroResponse = ConverteRestResponseEmRetornoErro(response);
                        if (erroResponse.erros != null && erroResponse.erros.Any())
                            erroResponse.erros.FirstOrDefault().codigo = ((int)response.StatusCode).ToString();
                        return erroResponse;
                    }
                // Server errors are not parsed; the transport message or, failing that, the raw
                // content becomes the message with code "500".
                case 500: //Erro do servidor
                    {
                        var erroResponse = new RetornoErroBeldeLorExtratoV1()
                        {
                            erros = new List<Erro>()
                            {
                                new Erro()
                                {
                                    codigo = ConvertExtentions.To<int>(response.StatusCode).ToString(),
                                    mensagem = response.ErrorMessage ?? response.Content
                                }
                            }
                        };
                        return erroResponse;
                    }
                // Any other status is handled like the client errors above.
                default:
                    {
                        var erroResponse = ConverteRestResponseEmRetornoErro(response);
                        if (erroResponse.erros != null && erroResponse.erros.Any())
                            erroResponse.erros.FirstOrDefault().codigo = ((int)response.StatusCode).ToString();
                        return erroResponse;
                    }
            }
        }

        /// <summary>
        /// Copies credentials, environment, token, parameters and certificate into the
        /// communicator; the certificate cast requires an X509Certificate2 instance or null.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;

            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
            ComunicadorWebService.ParametrosApi = ExtratoBancarioOnline.ParametrosApi;
            ComunicadorWebService.Certificado = (X509Certificate2)ExtratoBancarioOnline.Certificado;
        }

        /// <summary>
        /// Clears the stored token and its validity first so the test always performs a fresh token
        /// request and reports the new token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            ExtratoBancarioOnline.Token = string.Empty;
            ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;

            var retornoDeTeste = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(retornoDeTeste) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{ExtratoBancarioOnline.Token}]" : $"Erro: [{retornoDeTeste}]";
        }

        /// <summary>
        /// Despite its name it requests a new token on every call, except in the simulation
        /// environment where it returns null at once.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (this.ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao)
                return null;

            // Points the shared communicator at the token endpoint, which
            // PreencherDadosParaComunicacao later replaces.
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;

            var retornoApi = ComunicadorWebService.ObterToken();
            var tipo = retornoApi.GetType();
            // Any result other than TokenBeldeLorExtrato is treated as the error type and turned
            // into the returned failure text.
            if (tipo != typeof(TokenBeldeLorExtrato))
            {
                var retornoFalha = (ErroTokenBeldeLorExtratoApi)retornoApi;
                var retornoDeErro = $"{retornoFalha.error} - {retornoFalha.error_description}";
                return retornoDeErro;
            }

            var retorno = (TokenBeldeLorExtrato)retornoApi;

            // Stored as scheme plus value, for example "Bearer abc", ready to be used as the
            // Authorization header.
            ExtratoBancarioOnline.Token = retorno.token_type + " " + retorno.access_token;
            // Validity is the local current time plus expires_in seconds, for example 600 gives
            // ten minutes from now.
            ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(retorno.expires_in);

            return null;
        }

        /// <summary>
        /// Results are already written into ExtratoBancarioOnline during the query, so it is
        /// returned unchanged.
        /// </summary>
        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return ExtratoBancarioOnline;
        }

        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Turns an error response into RetornoErroBeldeLorExtratoV1, applying the same quote and
        /// backslash cleanup as successful bodies.
        /// </summary>
        internal static RetornoErroBeldeLorExtratoV1 ConverteRestResponseEmRetornoErro(IRestResponse restResponse)
        {
            var conteudoDoRetorno = restResponse.Content.TrimStart('"').TrimEnd('"').Replace(@"\", "");
            var erroResponse = new RetornoErroBeldeLorExtratoV1();

            if (!string.IsNullOrEmpty(conteudoDoRetorno))
            {
                erroResponse = JsonConvert.DeserializeObject<RetornoErroBeldeLorExtratoV1>(conteudoDoRetorno);
            }
            else
            {
                // With an empty body a single error is added from the status and transport
                // message; Add relies on the constructor having created the list.
                erroResponse.erros.Add(new Erro()
                {
                    codigo = ConvertExtentions.To<int>(restResponse.StatusCode).ToString(),
                    mensagem = restResponse.ErrorMessage
                });
            }

            return erroResponse;
        }
    }
}
