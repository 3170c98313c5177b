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
    /// Describes the Santander webhook connection with the same settings as the BeldeLor
    /// one, differing only in code, description and bank "033". It is declared in the Banco do
    /// Brasil namespace.
    /// </summary>
    public class IntegracaoWebHookCobrancaSantanderApiV20 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookCobrancaSantanderApiV20()
        {
            // Starts empty, so parameters such as the webhook id come from configuration.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "033_V20";
        public string DescricaoApi => $"WebHook Cobrança Banco Santander";
        public string BancoCodigo => "033";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => $"URL do Token";
        public string UriToken => $"https://webhook.example/api";
        public string UriTokenTeste => $"https://webhook-stg.example/api";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => $"URL WebHook Cobrança Santander";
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
    public class IntegracaoWebHookCobrancaSantanderComunicadorV20 : IIntegracaoWebHookComunicador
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
        /// This connection uses no token, so a placeholder object is returned to satisfy the
        /// interface.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new object();
        }


        public object ExecutarRequisicao(RestSharp.Method method, object corpo, string complementoUrl = null)
        {
            // Changes the TLS setting for the whole process on every call, not just for this
            // client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Path.Combine joins the base URI and suffix as a file path, and a null WsBaseUri
            // throws.
            var client = new RestSharp.RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            // The request is always a GET with no body, whatever method and corpo are passed in.
            var request = new RestSharp.RestRequest()
            {
                Method = RestSharp.Method.GET,
                RequestFormat = RestSharp.DataFormat.Json,
            };
            RestSharp.IRestResponse response = client.Execute(request);
            // Callers cast the returned object to RestSharp.IRestResponse.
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
            // The response is ignored, so a failed PUT leaves the message unread on the relay with
            // no error raised.
            RestSharp.IRestResponse response = client.Execute(request);
        }
    }
}
