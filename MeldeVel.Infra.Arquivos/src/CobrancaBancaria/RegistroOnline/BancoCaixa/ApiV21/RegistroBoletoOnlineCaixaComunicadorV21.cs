using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21
{
    /// <summary>
    /// Posts the SOAP envelope of the bank's slip service (SIBAR) and reads its answer: a
    /// RetornoTituloCaixaV21 with the business return code, messages, barcode, typeable line and
    /// own number, or a RetornoErroCaixa when the HTTP call fails.
    /// </summary>
    public class RegistroBoletoOnlineCaixaComunicadorV21 : IRegistroOnlineCobrancaComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Xml;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// The service authenticates each envelope by its hash; there is no token step.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var restClient = new RestClient(WsBaseUri + complementoUrl) { ClientCertificates = new X509Certificate2Collection() };
            if (Certificado != null)
                restClient.ClientCertificates.Add(Certificado);

            var request = new RestRequest(method);
            request.AddHeader("SOAPAction", "IncluiBoleto");
            request.AddParameter("text/xml; charset=utf-8", corpo.ToString(), ParameterType.RequestBody);

            var response = restClient.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK || string.IsNullOrEmpty(response.Content))
            {
                return new RetornoErroCaixa
                {
                    Codigo = ((int)response.StatusCode).ToString(),
                    MensagemErro = ObterFalha(response.Content) ?? response.ErrorMessage ?? response.StatusDescription
                };
            }

            return ConverterRetorno(XDocument.Parse(response.Content));
        }

        /// <summary>
        /// The business code (CONTROLE_NEGOCIAL) decides, two digits wide, so "0" reads "00", the
        /// code of a registered title; without it the service's own code is taken.
        /// </summary>
        private static RetornoTituloCaixaV21 ConverterRetorno(XDocument retorno)
        {
            string Valor(XElement pai, string nome) => pai?.Descendants().FirstOrDefault(e => e.Name.LocalName == nome)?.Value;

            var controleNegocial = retorno.Descendants().FirstOrDefault(e => e.Name.LocalName == "CONTROLE_NEGOCIAL");
            var incluiBoleto = retorno.Descendants().FirstOrDefault(e => e.Name.LocalName == "INCLUI_BOLETO");
            var situacao = (Valor(controleNegocial, "COD_RETORNO") ?? Valor(retorno.Root, "COD_RETORNO") ?? string.Empty).Trim().PadLeft(2, '0');
            var mensagens = (controleNegocial ?? retorno.Root).Descendants()
                .Where(e => e.Name.LocalName == "RETORNO" || e.Name.LocalName == "MSG_RETORNO")
                .Select(e => e.Value.Trim())
                .Where(m => m.Length > 0)
                .ToArray();

            return new RetornoTituloCaixaV21(situacao, mensagens, Valor(incluiBoleto, "CODIGO_BARRAS"),
                Valor(incluiBoleto, "LINHA_DIGITAVEL"), null, situacao == "00", Valor(incluiBoleto, "NOSSO_NUMERO"));
        }

        /// <summary>
        /// The faultstring of a SOAP fault, when the body holds one.
        /// </summary>
        private static string ObterFalha(string conteudo)
        {
            if (string.IsNullOrEmpty(conteudo) || !conteudo.TrimStart().StartsWith("<"))
                return null;

            try
            {
                return XDocument.Parse(conteudo).Descendants().FirstOrDefault(e => e.Name.LocalName == "faultstring")?.Value;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
