/*
 * Sends a boleto registration body to Bradesco as a PKCS#7/CMS signed message. The text of corpo
 * is UTF-8 encoded, signed with SHA256withRSA using Certificado's private key, Base64-encoded and
 * POSTed to WsBaseUri over TLS 1.2. The reply's XML root text is deserialized as JSON into a
 * success object, and a non-200 status becomes an error object holding the numeric code and the
 * status description. When Simulacao is set, no signing or network call happens, and the simulated
 * reply goes through the same conversion. Certificado and WsBaseUri must be set before a real
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509.Store;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22
{
    public class RegistroBoletoOnlineBradescoComunicadorV22 : IRegistroOnlineCobrancaComunicador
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

        public object ObterToken(object obj = null)
        {
            // ObterToken never returns a value: it throws the simulation's token error when
            // simulating and NotImplementedException otherwise.
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The simulated path returns before Certificado is touched. corpo must be non-null on
            // both paths because ToString is called on it.
            if (Simulacao != null)
                return ConverterRetorno(Simulacao.ResponderConteudo(corpo.ToString()));

            // Início da implementação da chamada pela DLL pkcs7-signature
            var encoder = new UTF8Encoding();

            // Chame o gerador CMS
            var signedDataGenerator = new CmsSignedDataGenerator();
            var signerInfoGeneratorBuilder = new SignerInfoGeneratorBuilder();

            ArrayList certList = new ArrayList();

            // Certificado must carry an RSA private key that can be converted to a BouncyCastle
            // key pair; only the private half is used for signing.
            AsymmetricKeyParameter privateKey =
                DotNetUtilities.GetKeyPair(Certificado.PrivateKey).Private;
            var x509cert = new X509Certificate(Certificado.RawData);
            var bcCert = DotNetUtilities.FromX509Certificate(x509cert);
            signedDataGenerator.AddSignerInfoGenerator(signerInfoGeneratorBuilder.Build(
                new Asn1SignatureFactory("SHA256WithRSA",
                    privateKey), bcCert));
            // The signer certificate is also embedded in the CMS structure through this store, so
            // the receiver can verify the signature from the message alone.
            certList.Add(bcCert);

            var collection = Org.BouncyCastle.Utilities.Collections.CollectionUtilities.CreateStore(
                System.Linq.Enumerable.Cast<Org.BouncyCastle.X509.X509Certificate>(certList));

            signedDataGenerator.AddCertificates(collection);

            var dataBytes = encoder.GetBytes(corpo.ToString());
            var content = new CmsProcessableByteArray(dataBytes);
            // Passing true encapsulates the content, so the signed message carries the JSON itself
            // rather than a detached signature.
            var signedData = signedDataGenerator.Generate(content, true);
            var bytes = signedData.GetEncoded();
            var data1 = Convert.ToBase64String(bytes);
            // The body is the ASCII text of the Base64 string, not the raw DER bytes. For example,
            // 3 DER bytes become 4 characters and so 4 body bytes, which is the length
            // ContentLength reports.
            var reqBody = encoder.GetBytes(data1);

            // This is a process-wide setting, so it affects every later ServicePointManager-based
            // request in the process, not only this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var request = WebRequest.Create(WsBaseUri);
            request.Method = "POST";
            request.ContentType = "application/pkcs7-signature";
            request.ContentLength = reqBody.Length;

            using (var stream = request.GetRequestStream())
            {
                stream.Write(reqBody, 0, reqBody.Length);
            }
            // GetResponse throws WebException for 4xx and 5xx replies, so the branch below is
            // reached only by other non-200 codes, such as 201 or 204, which still return an error
            // object.
            var response = request.GetResponse();
            var myHttpWebResponse = (HttpWebResponse)response;

            if (myHttpWebResponse.StatusCode != HttpStatusCode.OK) // 200
            {
                var retPP = new RetornoErroBradescoApiV22();
                retPP.cdErro = ((int)myHttpWebResponse.StatusCode).ToString();
                retPP.msgErro = myHttpWebResponse.StatusDescription;
                return retPP;
            }

            using (var responseStream = response.GetResponseStream())
            {
                // A reply without a body stream is reported with the same error shape as a non-200
                // status.
                if (responseStream == null)
                {
                    var retPP = new RetornoErroBradescoApiV22();
                    retPP.cdErro = ((int)myHttpWebResponse.StatusCode).ToString();
                    retPP.msgErro = myHttpWebResponse.StatusDescription;
                    return retPP;
                }

                var reader = new StreamReader(responseStream);
                var responseContent = reader.ReadToEnd();

                var retPrincipal = ConverterRetorno(responseContent);

                return retPrincipal;
            }
        }

        /// <summary>
        /// The reply is XML whose root element's text holds JSON. For example,
        /// &lt;r&gt;{...}&lt;/r&gt; yields the string {...}, which is deserialized and also kept
        /// verbatim in Content. The XML is parsed twice, once for each use, and text that is not
        /// XML throws from XDocument.Parse.
        /// </summary>
        private static RetornoSucessoBradescoApiV22 ConverterRetorno(string retorno)
        {
            var ret = JsonConvert.DeserializeObject<RetornoSucessoBradescoApiV22>(XDocument.Parse(retorno)
                .Root?.Value);
            ret.Content = XDocument.Parse(retorno).Root?.Value;
            return ret;
        }
    }
}
