/*
 * Models the SOAP Body of a confirm-files call, holding one webservice.ConfirmarArquivosRequest
 * child element with an empty namespace.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "Body", Namespace = "")]
    public class CorpoConfirmarArquivosRequest
    {
        [XmlElement(ElementName = "webservice.ConfirmarArquivosRequest")]
        public WebserviceConfirmarArquivosRequest WebserviceConfirmarArquivosRequest { get; set; }
    }
}
