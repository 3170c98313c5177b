/*
 * Confirm-files request payload: the strings usuario, senha, caixa_postal and filename, each
 * written as an unqualified child element, followed by an encode element with its type attribute.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "webservice.ConfirmarArquivosRequest", Namespace = "")]
    public class WebserviceConfirmarArquivosRequest
    {
        [XmlElement(ElementName = "usuario")] public string Usuario { get; set; }
        [XmlElement(ElementName = "senha")] public string Senha { get; set; }
        [XmlElement(ElementName = "caixa_postal")] public string CaixaPostal { get; set; }
        [XmlElement(ElementName = "filename")] public string Filename { get; set; }
        [XmlElement(ElementName = "encode")] public Encode Encode { get; set; }
    }
}
