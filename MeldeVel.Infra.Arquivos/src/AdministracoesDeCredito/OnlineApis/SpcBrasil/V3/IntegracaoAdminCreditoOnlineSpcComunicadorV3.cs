/*
 * Sends one request to the configured query address with HTTP Basic authentication and returns the
 * RestSharp response. The caller fills the base address and credential properties before calling
 * ExecutarRequisicao, and token retrieval throws because it is not supported.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
    public class IntegracaoAdminCreditoOnlineSpcComunicadorV3 : IIntegracaoAdminCreditoOnlineComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;

        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }


        public object ObterToken(object obj = null)
        {
            throw new System.NotSupportedException();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // A null or empty suffix leaves the base address unchanged; otherwise the suffix is
            // appended as-is, so the caller supplies any separating slash.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            var client = new RestClient(url);
            var request = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat,
            };
            var login = ChaveAutenticacao1;
            var senha = ChaveAutenticacao2;
            
            // Example: user "abc" and password "xyz" give "abc:xyz", which is encoded from UTF-8
            // to "YWJjOnh5eg==".
            var autorizacao1 = login + ":" + senha;
            var autorizacaoBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(autorizacao1));

            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "Basic " + autorizacaoBase64);
            request.AddBody(corpo);

            // The response is returned with no status check, so the caller must inspect it.
            return client.Execute(request);
        }
    }
}
