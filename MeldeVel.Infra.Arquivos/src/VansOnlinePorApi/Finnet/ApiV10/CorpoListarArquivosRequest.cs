/*
 * Models the SOAP Body of a list-files call, holding one webservice.ListarArquivosRequest child
 * element with an empty namespace.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "Body", Namespace = "")]
    public class CorpoListarArquivosRequest
    {
        [XmlElement(ElementName = "webservice.ListarArquivosRequest")]
        public WebserviceListarArquivosRequest WebserviceListarArquivosRequest { get; set; }
    }
}
