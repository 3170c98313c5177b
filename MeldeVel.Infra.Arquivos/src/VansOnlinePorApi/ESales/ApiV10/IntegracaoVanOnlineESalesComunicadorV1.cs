/*
 * Talks to the E-Sales VAN over REST with RestSharp. The caller fills WsBaseUri, the keys, Token
 * and Identificador before calling. ObterToken posts the client credentials and returns either a
 * TokenVanESales or an error string starting with "Erro:". ExecutarRequisicao uses Identificador
 * to choose one of four bearer-authenticated requests (upload, list, download, move to backup) and
 * returns the raw response for the caller to inspect. Both methods turn on TLS 1.2 first, and the
 * static helpers format connection failures.
 */
using System;
using System.IO;
using System.Net;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales.ApiV10
{
    public class IntegracaoVanOnlineESalesComunicadorV1 : IIntegracaoVanOnlineComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        
        /// <summary>
        /// The result is typed as object: a TokenVanESales on HTTP 200, otherwise a string, so
        /// callers must check its type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var corpoDaSolicitacao = new SimpleJson.JsonObject
                {{ "clientId", this.ChaveAutenticacao1 }, {"clientSecret", this.ChaveAutenticacao2}};

            // Must run before the client connects, because the protocol setting is read when the
            // connection is opened.
            HabilitarTls12();

            // The request adds no resource path, so WsBaseUri must already hold the full token
            // URL.
            var cliente = new RestClient(this.WsBaseUri);
            var solicitacao = new RestRequest(Method.POST);
            solicitacao.AddHeader("Content-Type", "application/json");
            solicitacao.AddJsonBody(corpoDaSolicitacao);
            
            solicitacao.RequestFormat = this.WsFormat;
            var resposta = cliente.Execute(solicitacao);

            // Transport failures such as timeouts or refused connections are reported before the
            // status code is looked at, with a message naming the scheme, host and port.
            if (FalhouAConexao(resposta))
                return $"Erro: na tentativa de obtenção do Token [{ObterMensagemDeFalhaDeConexao(resposta, this.WsBaseUri)}]";

            // For a non-OK reply with a body left after RemovaSimbolos, the body is used;
            // otherwise RestSharp's ErrorMessage is used.
            var conteudo = resposta.StatusCode != HttpStatusCode.OK &&
                           !String.IsNullOrEmpty(resposta.Content.RemovaSimbolos())
                ? resposta.Content.RemovaSimbolos()
                : resposta.ErrorMessage.RemovaSimbolos();

            // For example, a 401 reply gives "Erro: na tentativa de obtenção do Token [401 -
            // <body>]"; a 200 reply is mapped onto TokenVanESales by matching JSON keys to
            // property names.
            return resposta.StatusCode != HttpStatusCode.OK
                ? $"Erro: na tentativa de obtenção do Token [{ ((int)resposta.StatusCode).To<int>() } - { conteudo }]"
                : new JsonDeserializer().Deserialize<TokenVanESales>(resposta);
        }

        /// <summary>
        /// Identificador is turned into an int and cast to the request-type enum. In each case the
        /// URL is WsBaseUri with complementoUrl appended by plain concatenation, so any slash
        /// between them must come from one of the two. An unknown type returns a bare object rather
        /// than a response.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var tipoDeRequisicao = (EnumTipoRequisicaoVanESales)Identificador.To<int>();
            var retorno = new object();
            HabilitarTls12();
            switch (tipoDeRequisicao)
            {
                case EnumTipoRequisicaoVanESales.UploadDeArquivos:
                    var destinoDeEnvio = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    var clienteUpload = new RestClient(destinoDeEnvio);
                    var solicitacaoUpload = new RestRequest(method);

                    // Here corpo is a file path; the whole file is read into memory, and
                    // File.ReadAllBytes throws if the path does not exist.
                    var bytes = File.ReadAllBytes(corpo.ToString());
                    var stringLength = bytes.Length.ToString();

                    solicitacaoUpload.AddHeader("Authorization", "Bearer " + this.Token);
                    solicitacaoUpload.AddHeader("Accept", "application/json");
                    solicitacaoUpload.AddHeader("Content-Length", stringLength);
                    
                    // The bytes go in the form field "file", with ChaveAutenticacao3 as the file
                    // name; AlwaysMultipartFormData forces a multipart body.
                    solicitacaoUpload.AddFileBytes("file", bytes, ChaveAutenticacao3, "multipart/form-data");
                    solicitacaoUpload.AlwaysMultipartFormData = true;

                    // The response is returned without checking its status; the caller decides
                    // whether the upload succeeded.
                    return clienteUpload.Execute(solicitacaoUpload);
                case EnumTipoRequisicaoVanESales.ListaArquivos:
                    destinoDeEnvio = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    var cliente = new RestClient(destinoDeEnvio);
                    var solicitacao = new RestRequest(method);

                    solicitacao.AddHeader("Authorization", "Bearer " + this.Token);
                    solicitacao.AddHeader("Content-Type", "application/json");
                    var listaResposta = cliente.Execute(solicitacao);
                    
                    return listaResposta;
                
                case EnumTipoRequisicaoVanESales.DownloadDeArquivos:
                    destinoDeEnvio = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    var clienteDownload = new RestClient(destinoDeEnvio);
                    var solicitacaoDownload = new RestRequest(method);
                    
                    solicitacaoDownload.AddHeader("Authorization", "Bearer " + this.Token);
                    solicitacaoDownload.AddHeader("Content-Type", "application/json");
                    // Asks for the file as raw bytes, which the caller reads from the returned
                    // response.
                    solicitacaoDownload.AddHeader("Accept", "application/octet-stream");
                    
                    return clienteDownload.Execute(solicitacaoDownload);
                    
                    
                // Built like the list request; the HTTP method and path from the caller decide
                // what the server does.
                case EnumTipoRequisicaoVanESales.MoverParaBackup:
                    destinoDeEnvio = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    var clienteMover = new RestClient(destinoDeEnvio);
                    var solicitacaoMover = new RestRequest(method);

                    solicitacaoMover.AddHeader("Authorization", "Bearer " + this.Token);
                    solicitacaoMover.AddHeader("Content-Type", "application/json");
                    
                    return clienteMover.Execute(solicitacaoMover);
                
                default:
                    return retorno;
            }
        }
        
        /// <summary>
        /// Completed means an HTTP reply arrived, even a 4xx or 5xx one, so HTTP errors do not
        /// count as connection failures here.
        /// </summary>
        public static bool FalhouAConexao(IRestResponse resposta)
        {
            return resposta.ResponseStatus != ResponseStatus.Completed;
        }
        
        public static string ObterMensagemDeFalhaDeConexao(IRestResponse resposta, string uriDeDestino)
        {
            return $"Falha de conexão com a VAN E-Sales ({ObterDestinoDaConexao(uriDeDestino)}): {resposta.ErrorMessage}";
        }
        
        private static string ObterDestinoDaConexao(string uriDeDestino)
        {
            if (!Uri.TryCreate(uriDeDestino, UriKind.Absolute, out var uriEndereco))
                return $"URL inválida [{uriDeDestino}]";

            return $"protocolo {uriEndereco.Scheme.ToUpperInvariant()}, host {uriEndereco.Host}, porta {uriEndereco.Port}";
        }
        
        private static void HabilitarTls12()
        {
            // The |= keeps the protocols already enabled. The setting is process-wide, so it
            // affects every connection made through ServicePointManager, not just this class.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
