/*
 * List-files request payload: usuario, senha and caixa_postal as unqualified child elements, plus
 * an encode element carrying the type attribute.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "webservice.ListarArquivosRequest", Namespace = "")]
    public class WebserviceListarArquivosRequest
    {
        [XmlElement(ElementName = "usuario")] public string Usuario { get; set; }
        [XmlElement(ElementName = "senha")] public string Senha { get; set; }
        [XmlElement(ElementName = "caixa_postal")] public string CaixaPostal { get; set; }
        [XmlElement(ElementName = "encode")] public Encode Encode { get; set; }
    }
}
