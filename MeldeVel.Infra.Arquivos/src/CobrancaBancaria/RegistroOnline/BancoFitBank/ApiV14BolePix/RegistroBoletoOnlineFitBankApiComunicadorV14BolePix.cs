/*
 * Sends one JSON request to the bank endpoint at WsBaseUri, authenticated with HTTP Basic
 * credentials built from ChaveAutenticacao1 as user and ChaveAutenticacao2 as password.
 * ExecutarRequisicao reads only those three properties, so callers must set them before calling
 * it, and ObterToken plays no part in the flow. The RestSharp response is returned unchanged as
 * object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using RestSharp;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV14BolePix
{
    public class RegistroBoletoOnlineFitBankApiComunicadorV14BolePix : IRegistroOnlineCobrancaComunicador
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

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// Always throws, because this layout sends credentials with each request instead of using
        /// a token.
        /// </summary>
        public Object ObterToken(Object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, Object corpo, string complementoUrl = null)
        {
            // This is a process-wide setting, so it changes TLS for every later connection in the
            // process, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

           
            // Aqui gera a autenticacao do Authorization, que ele quer o user e senha em base64, separado por ':'
            var usuario = ChaveAutenticacao1;
            var senha = ChaveAutenticacao2;
            var meio64 = System.Text.Encoding.UTF8;
            // Null keys concatenate as empty strings, so missing credentials give ":". Example:
            // user "abc" and password "12" give "abc:12", which encodes to "YWJjOjEy".
            string cadeianaoconvertida64 = usuario + ":" + senha;
            var convertidabase64 = Convert.ToBase64String(meio64.GetBytes(cadeianaoconvertida64));


            // Inicia o Rest Client
            var restClient = new RestClient(WsBaseUri);

            // No resource path is added, so the request goes to WsBaseUri itself.
            var request = new RestRequest();

            request.Method = method;

            request.RequestFormat = DataFormat.Json;

            request.AddHeader("Content-Type", "application/json");    

            request.AddHeader("X-Requested-With", "XMLHttpRequest");

            request.AddHeader("Authorization", "Basic " + convertidabase64);

            request.AddBody(corpo);

            // Callers must cast the result back to the RestSharp response type to read its status
            // and body.
            var response = restClient.Execute(request);


            // Retorna o tipo padrão de resposta do Rest Sharp
            return response;
        }

    }

}
