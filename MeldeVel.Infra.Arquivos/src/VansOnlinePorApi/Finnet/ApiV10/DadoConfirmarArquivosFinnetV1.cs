/*
 * Root SOAP Envelope, in the soap envelope namespace, whose Body element carries the confirm-files
 * request body.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class DadoConfirmarArquivosFinnetV1
    {
        [XmlElement(ElementName = "Body")] public CorpoConfirmarArquivosRequest Body { get; set; }
    }
}
