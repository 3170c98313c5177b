/*
 * Sends Skyline VAN requests through RestSharp, choosing the request shape from Identificador read
 * as an EnumTipoRequisicaoVanNexxera value. Each branch creates its own RestClient and
 * RestRequest, puts ChaveAutenticacao1 in the service-token header, and returns RestSharp's
 * response. WsBaseUri, the keys and Identificador have to be set before ExecutarRequisicao is
 * called.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public class IntegracaoVanOnlineNexxeraComunicadorV1 : IIntegracaoVanOnlineComunicador
    {

        #region PROPRIDADES
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json; 
        public string Token { get; set; }
        public string Identificador { get; set; }
        
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        #endregion

        /// <summary>
        /// Returns a new empty object and makes no request; the request code authenticates only
        /// through the service-token header.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Identificador is converted with the To<int> extension and cast to the enum; an
            // integer with no matching case reaches the default branch.
            var TipoDeRequisição = (EnumTipoRequisicaoVanNexxera)Identificador.To<int>();
            var objRetorno = new object();
            RestClient client;
            RestRequest request;
            var url = "";
            var json = new JsonObject();
            switch (TipoDeRequisição)
            {
                case EnumTipoRequisicaoVanNexxera.ListaArquivos:
                    // Plain concatenation with no separator added; a null or empty complement
                    // sends the request to WsBaseUri itself.
                    url = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", this.ChaveAutenticacao1);
                    request.AddHeader("Content-Type", "application/json");
                    return client.Execute(request);

                case EnumTipoRequisicaoVanNexxera.SolicitarDownloads:
                    url = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", ChaveAutenticacao1);
                    request.AddHeader("Content-Type", "application/json");
                    json = new JsonObject();
                    // The body is a JSON object whose only field, filename, holds
                    // corpo.ToString(), so corpo must not be null in this branch.
                    json.Add("filename", corpo.ToString()); 
                    request.AddJsonBody(json);
                    return client.Execute(request);

                case EnumTipoRequisicaoVanNexxera.RealizarDownloads:
                    // Here complementoUrl is the whole address, not a suffix of WsBaseUri;
                    // RealizarUpload works the same way.
                    url = complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", ChaveAutenticacao1);
                    request.AddHeader("Content-Type", "multipart/form-data");
                    return client.Execute(request);

                case EnumTipoRequisicaoVanNexxera.SolicitarUpload:
                    url = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", ChaveAutenticacao1);
                    request.AddHeader("Content-Type", "application/json");
                    // corpo is ignored here: the body carries only the receiver, taken from
                    // ChaveAutenticacao2.
                    json.Add("receiver", this.ChaveAutenticacao2);
                    request.AddJsonBody(json);
                    return client.Execute(request);

                case EnumTipoRequisicaoVanNexxera.RealizarUpload:
                    url = complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", ChaveAutenticacao1);
                    request.AddHeader("Accept", "application/json");
                    // corpo.ToString() is taken as a file path; RestSharp reads that file and
                    // sends it as the 'files' part.
                    request.AddFile("files", corpo.ToString(), "multipart/form-data");
                    return client.Execute(request);
                
                case EnumTipoRequisicaoVanNexxera.RedisponibilizarDownload:
                    url = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;
                    client = new RestClient(url);
                    request = new RestRequest(method);
                    request.AddHeader("service-token", ChaveAutenticacao1);
                    request.AddHeader("Content-Type", "application/json");
                    // corpo is passed to AddJsonBody unchanged, so the serialized shape is
                    // whatever the caller built.
                    request.AddJsonBody(corpo);
                    return client.Execute(request);
                
                default:
                    // Returns a plain object rather than a response, so a caller cannot assume
                    // every result is a RestSharp response.
                    return objRetorno;

            }
        }
    }
}
