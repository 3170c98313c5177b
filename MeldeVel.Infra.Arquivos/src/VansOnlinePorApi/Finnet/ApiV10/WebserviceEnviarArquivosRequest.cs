/*
 * Send-files request payload: usuario, senha, caixa_postal, hash, filename and conteudo, each
 * written as an unqualified child element in that declared order, followed by an encode element
 * carrying the type attribute.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "webservice.EnviarArquivosRequest", Namespace = "")]
    public class WebserviceEnviarArquivosRequest
    {
        [XmlElement(ElementName = "usuario")] public string Usuario { get; set; }
        [XmlElement(ElementName = "senha")] public string Senha { get; set; }
        [XmlElement(ElementName = "caixa_postal")] public string CaixaPostal { get; set; }
        [XmlElement(ElementName = "hash")] public string Hash { get; set; }
        [XmlElement(ElementName = "filename")] public string Filename { get; set; }
        [XmlElement(ElementName = "conteudo")] public string Conteudo { get; set; }
        [XmlElement(ElementName = "encode")] public Encode Encode { get; set; }
    }
}
