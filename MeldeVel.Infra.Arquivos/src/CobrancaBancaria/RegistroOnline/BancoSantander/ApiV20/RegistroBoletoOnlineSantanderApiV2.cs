/*
 * Describes and calls a Santander boleto-registration API (version 2.0, JSON). The first class is
 * a fixed descriptor: its constant properties give labels, flags for which keys are secret, and
 * the production and sandbox endpoints. The second class holds the configured values (base URI,
 * keys, token, client certificate) and sends the HTTP calls through RestSharp. ObterToken posts
 * client credentials to whatever WsBaseUri holds; the caller then sets Token so that
 * ExecutarRequisicao can send it as a bearer header. When Simulacao is set, getting a token
 * throws, and requests are answered by the simulation without touching the network.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20
{
    /// <summary>
    /// Every member is a constant or a fresh value except ParametrosApi, which starts as an empty
    /// list that callers can fill but not replace.
    /// </summary>
    public class RegistroBoletoOnlineSantanderApiV20 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineSantanderApiV20()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "033_V2.0";
        public string DescricaoApi => "Santander Boleto Online V2.0 - JSON";
        public string BancoCodigo => "033";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://trust-open.api.santander.com.br/auth/oauth/v2/token";

        public string UriTokenTeste => "https://trust-sandbox.api.santander.com.br/auth/oauth/v2/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://trust-open.api.santander.com.br/collection_bill_management/v2";

        public string UriRegistroTeste => "https://trust-sandbox.api.santander.com.br/collection_bill_management/v2";

        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Keys 1 and 2 are flagged as secret; key 3 is not, so it need not be masked like the
        /// others.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Workspace Id";

        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }

        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";


        public bool HabilitaCredenciamento => false;
    }

    /// <summary>
    /// Holds no state of its own beyond the settable properties, so every property a call reads
    /// must be assigned before that call.
    /// </summary>
    public class RegistroBoletoOnlineSantanderComunicadorApiV20 : IRegistroOnlineCobrancaComunicador, IComunicadorComSimulacao
    {
        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }

        public DataFormat WsFormat
        {
            get { return DataFormat.Json; }
        }

        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // This sets the protocol for the whole process, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            RestClient c = new RestClient(WsBaseUri);
            // The configured certificate is presented as the client certificate for mutual TLS.
            c.ClientCertificates = new X509Certificate2Collection() { Certificado };

            var r = new RestRequest(Method.POST);
            r.AddParameter("grant_type", "client_credentials");
            r.AddParameter("client_id", ChaveAutenticacao1);
            r.AddParameter("client_secret", ChaveAutenticacao2);
            // Credentials go as form parameters of a POST to the base URI itself, so WsBaseUri
            // must hold the token endpoint here.
            IRestResponse response = c.Execute(r);

            // fica dentro de aspas
            var token = response.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
            // Only a 200 status is parsed as a token; the cleaned text above is used both for
            // parsing and for the error message.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<TokenSantanderApi>(token);
            }

            // Failure is reported as a string rather than an exception, so callers must check the
            // returned object's type.
            return $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {token}]";
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The request is built before the simulation check so the simulation receives the same
            // headers and body a real call would send.
            RestRequest request = CriarRequisicao(method, corpo, complementoUrl);

            if (Simulacao != null)
                return Simulacao.Responder(request);

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // complementoUrl is appended with no separator added: "/bills" on a base ending in
            // "v2" gives ".../v2/bills".
            string controller = (string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl);
            RestClient c = new RestClient(controller);
            c.ClientCertificates = new X509Certificate2Collection() { Certificado };
            // The raw response is returned unparsed; interpreting status and content is left to
            // the caller.
            return c.Execute(request);
        }

        private RestRequest CriarRequisicao(Method method, object corpo, string complementoUrl)
        {
            RestRequest request = new RestRequest(method);
            request.RequestFormat = WsFormat;
            request.AddHeader("Authorization", "Bearer " + Token);
            // The client id (key 1) doubles as the application key header.
            request.AddHeader("X-Application-Key", ChaveAutenticacao1);            

            // A null body, or one whose ToString is empty, sends no body; otherwise the string
            // form is sent as JSON.
            if (!string.IsNullOrEmpty(corpo?.ToString()))
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);
            return request;
        }
    }
}
