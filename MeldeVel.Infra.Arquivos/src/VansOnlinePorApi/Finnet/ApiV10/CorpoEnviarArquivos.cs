/*
 * Models the SOAP Body of a send-files call, holding one webservice.EnviarArquivosRequest child
 * element with an empty namespace.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "Body", Namespace = "")]
    public class CorpoEnviarArquivos
    {
        [XmlElement(ElementName = "webservice.EnviarArquivosRequest")]
        public WebserviceEnviarArquivosRequest WebserviceEnviarArquivosRequest { get; set; }
    }
}
