/*
 * Sends one JSON request to the registration endpoint with HTTP Basic authentication built from
 * the first two credential keys, and hands the raw RestSharp response back to the caller. Only
 * ExecutarRequisicao does any work; ObterToken always throws, so token-based flows cannot go
 * through this communicator.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV10
{
    public class RegistroBoletoOnlineFitBankApiComunicadorV10 : IRegistroOnlineCobrancaComunicador
    {

        #region IRegistroOnlineCobrancaComunicador Members
        

        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 {get; set;}
        public string ChaveAutenticacao2 {get; set;}
        public string ChaveAutenticacao3 {get; set;}
        public DataFormat WsFormat { get { return  DataFormat.Json; } }

        public string Token { get; set; }
        public string Identificador { get; set; }

        public X509Certificate2 Certificado{ get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente {get; set;}

        public List<IParametroApi> ParametrosApi { get; set; }


        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        /// <summary>
        /// Returns the IRestResponse typed as object, so callers must cast it and read the status
        /// and content themselves. The request has no resource path, so it goes to WsBaseUri
        /// itself.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
           
            // Sets TLS 1.2 for the whole process, so it also applies to every later connection
            // made through ServicePointManager in the same process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var username = ChaveAutenticacao1;
            var password = ChaveAutenticacao2;
            var encoding = Encoding.UTF8;
            string usernamePassword = username + ":" + password;
            // Basic credentials are user:password as UTF-8 bytes, then Base64: user "u" and
            // password "p" give "u:p", which encodes to "dTpw".
            var Aut64 = Convert.ToBase64String(encoding.GetBytes(usernamePassword));
            var client = new RestClient(WsBaseUri);
            var request = new RestRequest() { Method = method, RequestFormat = DataFormat.Json };
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Authorization", "Basic " + Aut64);
            request.AddBody(corpo);

          
           
            IRestResponse response = client.Execute(request);




            return response;
        }

        #endregion
    }
}
