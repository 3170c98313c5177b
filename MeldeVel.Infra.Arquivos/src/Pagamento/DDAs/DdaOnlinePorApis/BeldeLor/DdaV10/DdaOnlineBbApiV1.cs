/*
 * Describes one bank's DDA online API and makes its HTTP calls. DdaOnlineBbApiV1 is fixed
 * metadata: token and DDA endpoints for production and test, labels and switches for three
 * authentication keys, a file-name template and the lack of accreditation.
 * DdaOnlineBbComunicadorV1 holds settings a caller assigns before each call. ObterToken posts
 * client credentials to WsBaseUri, and ExecutarRequisicao sends an authorized JSON request to
 * WsBaseUri plus a path suffix. Both calls read the same WsBaseUri, so it has to point at the
 * token URL before ObterToken and back at the DDA URL before ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor.DdaV10
{
    /// <summary>
    /// Read-only descriptor: every property except ParametrosApi returns a constant.
    /// </summary>
    public class DdaOnlineBbApiV1 : IDdaOnlineApi
    {
        #region Construtor
        /// <summary>
        /// ParametrosApi starts as an empty list, so readers never see null from a fresh instance.
        /// </summary>
        public DdaOnlineBbApiV1()
        {
            ParametrosApi = new List<IParametroApi>();
        }
        #endregion

        #region Propriedades de IAutomacaoApi

        public string CodigoApi { get => "001_DDA_V1.0"; }
        public string DescricaoApi { get => "BB DDA Online V1.0"; }
        public string BancoCodigo { get => "001"; }
        public string Pais { get => "BR"; }

        public bool ExibirUriToken { get => true; }
        public string LabelUriToken { get => "URL do Token"; }
        public string UriToken { get => "https://oauth.bb.com.br/oauth/token"; }
        public string UriTokenTeste { get => "https://oauth.hm.bb.com.br/oauth/token"; }

        public bool ExibirUriRegistro { get => true; }
        public string LabelUriRegistro { get => "URL de DDA"; }
        /// <summary>
        /// Request paths built in RetornoDdaOnlineBbV10 start with "/boletos" and are appended
        /// directly to the DDA base, which therefore has no trailing slash.
        /// </summary>
        public string UriRegistro { get => "https://api.bb.com.br/dda/v1"; }
        public string UriRegistroTeste { get => "https://api.hm.bb.com.br/dda/v1"; }
        public bool ExibirToken { get => true; }
        public string LabelToken { get => "Token"; }
        /// <summary>
        /// Key 1 and key 2 become the client id and secret of the token request; key 3, when not
        /// blank, replaces the built-in application id.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 { get => true; }
        public bool ChaveAutenticacao1EhSenha { get => true; }
        public string LabelChaveAutenticacao1 { get => "Cliente ID"; }
        public bool HabilitaChaveAutenticacao2 { get => true; }
        public bool ChaveAutenticacao2EhSenha { get => true; }
        public string LabelChaveAutenticacao2 { get => "Chave Secreta"; }
        public bool HabilitaChaveAutenticacao3 { get => true; }
        public bool ChaveAutenticacao3EhSenha { get => false; }
        public string LabelChaveAutenticacao3 { get => "Aplicação Id"; }
        public bool ExibirGravarValidadeToken { get => true; }

        public bool HabilitaCertificado { get => false; }
        public string LabelCertificado { get => "Certificado Digital"; }

        public List<IParametroApi> ParametrosApi { get; set; }
        public TipoDeComunicacaoEnum TipoDeComunicacaoEnum { get => TipoDeComunicacaoEnum.Json; }
        /// <summary>
        /// RetornoDdaOnlineBbV10.ObterNomeDoArquivo fills the placeholders: {BancoCodigo} with the
        /// bank code, {Layout} with CodigoApi and {VencimentoInicio} with the start date as
        /// yyyyMMdd.
        /// </summary>
        public string TemplateNomeArquivo { get => "Dda-{BancoCodigo}-{Layout}-{VencimentoInicio}.json"; }
        /// <summary>
        /// There is no accreditation step: the type is Nenhum, the URL is empty, the switch is off
        /// and the processor's Credenciamento throws.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento { get => TipoCredenciamentoApiEnum.Nenhum; }
        public string UrlCredenciamento { get => ""; }
        public bool HabilitaCredenciamento { get => false; }
        #endregion
    }

    /// <summary>
    /// Keeps no state beyond its settable properties, and each call creates a new RestClient.
    /// </summary>
    public class DdaOnlineBbComunicadorV1 : IDdaOnlineComunicador
    {
        #region Propriedades
        /// <summary>
        /// Name of the header that carries the application id. The /boletos URL also repeats it as
        /// a query parameter.
        /// </summary>
        private string KeyApi { get => "gw-dev-app-key"; }
        /// <summary>
        /// Fallback application id chosen by TipoDeAmbiente: Teste gets one value and every other
        /// environment gets the other.
        /// </summary>
        internal string AplicacaoId { get => (TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "<APLICACAO_ID_TESTE>" : "<APLICACAO_ID_PRODUCAO>"); }
        #endregion

        #region Propriedades de ICobrancaComunicadorV2

        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat { get => DataFormat.Json; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        #endregion


        #region Métodos para obter token
        /// <summary>
        /// Returns a TokenDdaBbSisPag on success or a string starting with "Erro:" on failure, and
        /// callers branch on the runtime type. The obj argument is not read.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var clientId = ChaveAutenticacao1;
            var secretId = ChaveAutenticacao2;

            // HTTP Basic credentials: the UTF-8 bytes of "id:secret" encoded as Base64, as the
            // OAuth client_credentials grant expects.
            var binarysCredentials = Encoding.UTF8.GetBytes($"{clientId}:{secretId}");
            var data = Convert.ToBase64String(binarysCredentials);
            var restClient = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", $"Basic {data}");
            request.AddHeader("Content-Type", $"application/x-www-form-urlencoded");
            // With the form content type these go as form fields grant_type=client_credentials and
            // scope=dda-info.
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("scope", "dda-info");

            var respostaToken = restClient.Execute(request);
            // Only 200 and 201 count as success. Any other status returns the error text built
            // from the status number and the cleaned body.
            List<HttpStatusCode> codigoSucessos = new List<HttpStatusCode>() { HttpStatusCode.OK, HttpStatusCode.Created };
            if (!codigoSucessos.Contains(respostaToken.StatusCode))
                return $"Erro: na tentativa de obtenção do Token [{respostaToken.StatusCode.To<int>()} - {respostaToken.Content.RemovaSimbolos().Replace(@"""", " ")}]";

            // Maps the body onto access_token, token_type and expires_in.
            var deserializador = new JsonDeserializer();
            var resposta = deserializador.Deserialize<TokenDdaBbSisPag>(respostaToken);
            return resposta;
        }

        #endregion

        #region Métodos para gerar as requisições
        /// <summary>
        /// Returns the raw REST response without checking its status; RetornoDdaOnlineBbV10
        /// interprets it. Token is sent as-is, so it must already hold the full header value, for
        /// example "Bearer abc".
        /// </summary>
        public object ExecutarRequisicao(Method method, dynamic corpo, string complementoUrl = null)
        {
            var uri = ObterUriDaRequisicao(complementoUrl);
            var restClient = new RestClient(uri);

            // A client certificate is attached only when Certificado is set.
            AdicionarCertificadoSeInformado(restClient);

            var requestApi = new RestRequest(method) { RequestFormat = WsFormat };
            requestApi.AddHeader("Authorization", Token);
            // ChaveAutenticacao3 takes priority over the built-in AplicacaoId whenever it is not
            // blank.
            requestApi.AddHeader(KeyApi, ObterAplicacaoId());
            requestApi.AddHeader("x-bb-portal-devx-cnpj-parceiro", "<CNPJ_PARCEIRO>");
            requestApi.AddHeader("Accept", "application/json");

            // The body is attached only when the argument's string form is non-empty.
            AdicionarCorpoSeNecessario(requestApi, corpo);

            var retorno = restClient.Execute(requestApi);
            return retorno;
        }

        private string ObterUriDaRequisicao(string complementoUrl)
        {
            // Plain concatenation with no separator added, so the suffix must carry its own
            // leading slash.
            return string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : $"{WsBaseUri}{complementoUrl}";
        }

        private string ObterAplicacaoId()
        {
            // A whitespace-only ChaveAutenticacao3 counts as empty and falls back to AplicacaoId.
            // A non-blank value is returned untrimmed.
            return !string.IsNullOrEmpty(ChaveAutenticacao3?.Trim()) ? ChaveAutenticacao3 : AplicacaoId;
        }

        private void AdicionarCertificadoSeInformado(RestClient restClient)
        {
            if (Certificado == null)
                return;

            // Replaces the client's certificate collection with one holding only this certificate.
            restClient.ClientCertificates = new X509Certificate2Collection
            {
                Certificado
            };
        }
        private static void AdicionarCorpoSeNecessario(IRestRequest requestApi, dynamic corpo)
        {
            // A null body gives null here and returns early. A string body passes through as its
            // own text.
            string corpoSerializado = corpo?.ToString();

            if (string.IsNullOrEmpty(corpoSerializado))
                return;

            // Sent as the raw request body with content type application/json.
            requestApi.AddParameter("application/json", corpoSerializado, ParameterType.RequestBody);
        }
        #endregion
    }
}
