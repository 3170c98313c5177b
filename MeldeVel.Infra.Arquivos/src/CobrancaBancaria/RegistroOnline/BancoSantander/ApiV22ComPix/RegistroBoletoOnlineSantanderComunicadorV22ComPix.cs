/*
 * Wraps each operation in a SOAP 1.1 envelope and posts it as text/xml over TLS 1.2, adding the
 * client certificate when one is set. ObterToken and ExecutarRequisicao each build an operation
 * element and hand it to Enviar, which answers the parsed reply, or null together with an error.
 * Valor then reads reply fields by local name, ignoring namespaces. ExecutarRequisicao reads every
 * value from the properties, so the caller must first store the ticket from ObterToken in Token
 * and set the keys and Identificador.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix
{
    /// <summary>
    /// SOAP client of the bank's slip service. ObterToken posts the slip's key/value entries to
    /// the ticket service and answers the ticket (RetornoTiketSantanderApiV22ComPix);
    /// ExecutarRequisicao posts that ticket with the date (ChaveAutenticacao2), the station
    /// (ChaveAutenticacao1), the sequence number (Identificador) and the environment
    /// (ChaveAutenticacao3) to register the slip when a complement is given, or to query it when
    /// none is, and answers a RetornoTituloSantanderApiV22ComPix. A failed call answers a
    /// RetornoErroSantanderApiV22ComPix.
    /// </summary>
    public class RegistroBoletoOnlineSantanderComunicadorV22ComPix : IRegistroOnlineCobrancaComunicador
    {
        private static readonly XNamespace Soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace ImplTicket = "http://impl.webservice.dl.app.bsbr.altec.com/";
        private static readonly XNamespace Impl = "http://impl.webservice.ymb.app.bsbr.altec.com/";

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

        public object ObterToken(object obj = null)
        {
            // A null argument gives an empty dados element; any argument that isn't a sequence of
            // XElement throws InvalidCastException here.
            var dados = (IEnumerable<XElement>)obj ?? Enumerable.Empty<XElement>();
            var corpo = new XElement(ImplTicket + "create",
                new XElement("TicketRequest",
                    new XElement("dados", dados),
                    new XElement("expiracao", 100),
                    new XElement("sistema", "YMB")));

            var resposta = Enviar(corpo, out var erro);
            if (resposta == null)
                return erro;

            var retCode = Valor(resposta, "retCode") ?? string.Empty;
            var ticket = Valor(resposta, "ticket");
            // Success needs a retCode made only of zeros or blanks, and a ticket. For example,
            // "0000" trims to empty and passes, while "0001" leaves "1" and fails. A missing
            // retCode counts as zero, so then the ticket alone decides.
            if (retCode.Trim().TrimStart('0') != string.Empty || string.IsNullOrEmpty(ticket))
                return new RetornoErroSantanderApiV22ComPix { Codigo = retCode, MensagemErro = Valor(resposta, "message") ?? Valor(resposta, "faultstring") };

            return new RetornoTiketSantanderApiV22ComPix { Codigo = retCode, Tiket = ticket };
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // A null or empty complementoUrl queries the slip; any other value, whatever its text,
            // registers it.
            var operacao = string.IsNullOrEmpty(complementoUrl) ? "consultaTitulo" : "registraTitulo";
            var envio = new XElement(Impl + operacao,
                new XElement("dto",
                    new XElement("dtNsu", ChaveAutenticacao2),
                    new XElement("estacao", ChaveAutenticacao1),
                    new XElement("nsu", Identificador),
                    new XElement("ticket", Token),
                    new XElement("tpAmbiente", ChaveAutenticacao3)));

            var resposta = Enviar(envio, out var erro);
            if (resposta == null)
                return erro;

            // Takes the first titulo element anywhere in the reply. When there is none it stays
            // null, and Valor then answers null for every slip field below.
            var titulo = resposta.Descendants().FirstOrDefault(e => e.Name.LocalName == "titulo");
            // Collects every non-blank descricaoErro or faultstring text in document order; an
            // empty array means the reply carried none.
            var mensagens = resposta.Descendants()
                .Where(e => e.Name.LocalName == "descricaoErro" || e.Name.LocalName == "faultstring")
                .Select(e => e.Value.Trim())
                .Where(m => m.Length > 0)
                .ToArray();

            return new RetornoTituloSantanderApiV22ComPix
            {
                Situacao = (Valor(resposta, "situacao") ?? string.Empty).Trim(),
                DescricaoErro = mensagens,
                NossoNumero = Valor(titulo, "nossoNumero"),
                CodigoBarras = Valor(titulo, "cdBarra"),
                LinhaDigitavel = Valor(titulo, "linDig"),
                Qrcode = Valor(titulo, "qrCodePix"),
                UrlPix = Valor(titulo, "qrCodeUrl")
            };
        }

        /// <summary>
        /// Posts the operation in a SOAP envelope; null when the call fails, with the error.
        /// </summary>
        private XDocument Enviar(XElement operacao, out RetornoErroSantanderApiV22ComPix erro)
        {
            var envelope = new XDocument(new XDeclaration("1.0", "UTF-8", "no"),
                new XElement(Soapenv + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soapenv", Soapenv),
                    new XElement(Soapenv + "Header"),
                    new XElement(Soapenv + "Body", operacao)));

            // This sets the protocol for the whole process through ServicePointManager, not only
            // for this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // A new client is made per call, so nothing carries over between requests. Certificado
            // is added only when it is set.
            var client = new RestClient(WsBaseUri) { ClientCertificates = new X509Certificate2Collection() };
            if (Certificado != null)
                client.ClientCertificates.Add(Certificado);

            var request = new RestRequest(Method.POST);
            request.AddHeader("SOAPAction", "");
            request.AddParameter("text/xml; charset=utf-8", envelope.ToString(), ParameterType.RequestBody);
            var response = client.Execute(request);

            erro = null;
            // Only content that starts with '<' after leading blanks is parsed. XDocument.Parse
            // throws XmlException on malformed markup, and nothing here catches it.
            if (!string.IsNullOrEmpty(response.Content) && response.Content.TrimStart().StartsWith("<"))
            {
                var documento = XDocument.Parse(response.Content);
                if (response.StatusCode == HttpStatusCode.OK)
                    return documento;
                // For a non-200 reply that is XML, the code is the numeric status (for example 500
                // gives "500"), and the message is the faultstring or else the status text.
                erro = new RetornoErroSantanderApiV22ComPix { Codigo = ((int)response.StatusCode).ToString(), MensagemErro = Valor(documento, "faultstring") ?? response.StatusDescription };
                return null;
            }

            // For content that isn't XML, such as a call that got no answer and left StatusCode at
            // 0 (Codigo "0"), the message is RestSharp's error text or else the status text.
            erro = new RetornoErroSantanderApiV22ComPix { Codigo = ((int)response.StatusCode).ToString(), MensagemErro = response.ErrorMessage ?? response.StatusDescription };
            return null;
        }

        private static string Valor(XContainer pai, string nome)
        {
            // Searches descendants depth-first and takes the first match by local name, so a
            // same-named element in an earlier branch wins. Answers null when the container is
            // null or has no such element.
            return pai?.Descendants().FirstOrDefault(e => e.Name.LocalName == nome)?.Value;
        }
    }
}
