/*
 * ObtenhaResposta returns one of two kinds of object, a RetornoBuscaOperacoes or a string of the
 * form "status - message", so callers must test its type. The envelope is rebuilt on every call
 * from WsParams, which must therefore be filled first. ValorSoap renders each value as text,
 * ObterResultado finds the result element and ObterFalha the fault text, the last two only when
 * the body looks like XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10
{
    /// <summary>
    /// SOAP client of the bank's card service: posts the BuscaOperacoes operation with the
    /// parameters in WsParams, in their order, to WsBaseUri and answers the RetornoBuscaOperacoes
    /// of its result, or the text of the failure.
    /// </summary>
    public class ComunicadorWebServiceBancoRendimentoV10 : IComunicadorWebService
    {
        private const string Operacao = "BuscaOperacoes";
        /// <summary>
        /// This namespace is used for the operation element and for each parameter element; joined
        /// with Operacao, it also forms the SOAPAction value.
        /// </summary>
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly IConversor _conversor;

        public ComunicadorWebServiceBancoRendimentoV10(IConversor conversor)
        {
            _conversor = conversor;
            // Both dictionaries start empty, so ObtenhaResposta can enumerate them without null
            // checks; a call with no parameters sends an empty operation element.
            WsHeaders = new Dictionary<string, string>();
            WsParams = new Dictionary<string, object>();
        }

        public string WsBaseUri { get; set; }
        public string WsApi { get; set; }
        public DataFormat WsFormat { get; set; }
        public Dictionary<string, string> WsHeaders { get; set; }
        public Dictionary<string, object> WsParams { get; set; }

        public object ObtenhaResposta()
        {
            var envelope = new XDocument(
                new XElement(Soap + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body",
                        new XElement(Tempuri + Operacao,
                            WsParams.Select(p => new XElement(Tempuri + p.Key, ValorSoap(p.Value)))))));

            // With no WsApi the base address is used as is; otherwise Path.Combine joins the two.
            var client = new RestClient(string.IsNullOrEmpty(WsApi) ? WsBaseUri : Path.Combine(WsBaseUri, WsApi));
            var request = new RestRequest(Method.POST);
            request.AddHeader("SOAPAction", "\"" + Tempuri.NamespaceName + Operacao + "\"");
            foreach (var header in WsHeaders)
                request.AddHeader(header.Key, header.Value);
            request.AddParameter("text/xml; charset=utf-8", envelope.ToString(), ParameterType.RequestBody);

            var response = client.Execute(request);
            var resultado = ObterResultado(response.Content);

            // Any status other than 200, or a 200 whose body lacks the result element, yields
            // text. On a transport failure RestSharp leaves the status at 0, so the text starts
            // with "0 - ".
            if (response.StatusCode != HttpStatusCode.OK || resultado == null)
                return $"{(int)response.StatusCode} - {ObterFalha(response.Content) ?? response.ErrorMessage ?? response.StatusDescription}";

            // The root is overridden with the result element's own name and namespace, so
            // XmlSerializer accepts that element as a RetornoBuscaOperacoes.
            var serializador = new XmlSerializer(typeof(RetornoBuscaOperacoes), null, null,
                new XmlRootAttribute(resultado.Name.LocalName) { Namespace = resultado.Name.NamespaceName }, resultado.Name.NamespaceName);
            using (var leitor = resultado.CreateReader())
                return serializador.Deserialize(leitor);
        }

        /// <summary>
        /// The service authenticates each call by its key parameter; there is no token.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new object();
        }

        /// <summary>
        /// Dates go as xs:dateTime, the other values as their text.
        /// </summary>
        private static string ValorSoap(object valor)
        {
            // A null value becomes an empty string through Convert.ToString and so gives an empty
            // element; a DateTime is written without any time-zone offset.
            return valor is DateTime data ? XmlConvert.ToString(data, XmlDateTimeSerializationMode.Unspecified) : Convert.ToString(valor);
        }

        private static XElement ObterResultado(string conteudo)
        {
            // A null, empty or non-XML body (one not starting with '<' after leading white space)
            // returns null without parsing. A body that starts with '<' but is not well-formed
            // makes XDocument.Parse throw out of ObtenhaResposta.
            if (string.IsNullOrEmpty(conteudo) || !conteudo.TrimStart().StartsWith("<"))
                return null;
            return XDocument.Parse(conteudo).Descendants().FirstOrDefault(e => e.Name.LocalName == Operacao + "Result");
        }

        private static string ObterFalha(string conteudo)
        {
            if (string.IsNullOrEmpty(conteudo) || !conteudo.TrimStart().StartsWith("<"))
                return null;
            return XDocument.Parse(conteudo).Descendants().FirstOrDefault(e => e.Name.LocalName == "faultstring")?.Value;
        }
    }
}
