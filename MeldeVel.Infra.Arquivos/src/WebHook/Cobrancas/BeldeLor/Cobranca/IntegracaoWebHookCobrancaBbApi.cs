using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Cobranca
{
    /// <summary>
    /// Describes the BeldeLor webhook connection for the configuration screen: only the
    /// registration URL is shown, and token, keys, certificate and accreditation stay off.
    /// </summary>
    public class IntegracaoWebHookCobrancaBbApiV1 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookCobrancaBbApiV1()
        {
            // Starts empty so that parameters such as the webhook id are supplied from
            // configuration, not declared here.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "001_V1.0";
        public string DescricaoApi => $"WebHook Cobrança Banco Brasil";
        public string BancoCodigo => "001";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => $"URL do Token";
        public string UriToken => $"https://webhook.example/api";
        public string UriTokenTeste => $"https://webhook-stg.example/api";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => $"URL WebHook Cobrança BB";
        public string UriRegistro => $"https://webhook.example/api";
        public string UriRegistroTeste => $"https://webhook-stg.example/api";
        public bool ExibirToken => false;
        public string LabelToken => $"Token";
        public bool HabilitaChaveAutenticacao1 => false;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
    public class IntegracaoWebHookCobrancaBbComunicadorV1 : IIntegracaoWebHookComunicador
    {
        public string WsBaseUri { get; set; }

        public string ChaveAutenticacao1 { get; set; }

        public string ChaveAutenticacao2 { get; set; }

        public string ChaveAutenticacao3 { get; set; }

        public RestSharp.DataFormat WsFormat => RestSharp.DataFormat.Json;

        public string Token { get; set; }

        public string Identificador { get; set; }

        public X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// No token is used for this connection; an empty object is returned so the shared
        /// interface is met.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new object();
        }


        public object ExecutarRequisicao(RestSharp.Method method, object corpo, string complementoUrl = null)
        {
            // Sets the process-wide protocol on every call, which affects every other connection
            // in the process, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // The URL is built with Path.Combine, so WsBaseUri is joined to the suffix with the
            // platform's directory separator; a null WsBaseUri makes Path.Combine throw.
            var client = new RestSharp.RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            // The request is always a GET with no body, whatever method and corpo are passed in.
            var request = new RestSharp.RestRequest()
            {
                Method = RestSharp.Method.GET,
                RequestFormat = RestSharp.DataFormat.Json,
            };
            // Returns the raw IRestResponse; callers cast the object back to
            // RestSharp.IRestResponse and branch on its status code.
            RestSharp.IRestResponse response = client.Execute(request);
            return response;
        }

        /// <summary>
        /// Marcar Webhook como Lida
        /// </summary>
        /// <param name="complementoUrl"></param>
        public void MarcarComoLida(string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var client = new RestSharp.RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestSharp.RestRequest()
            {
                Method = RestSharp.Method.PUT,
                RequestFormat = RestSharp.DataFormat.Json,
            };
            // The response is discarded, so a failed PUT goes unreported and the message stays
            // unread on the relay.
            RestSharp.IRestResponse response = client.Execute(request);
        }
    }
}
