/*
 * Serializes as an encode element whose type attribute mirrors Type, which defaults to xsd:string;
 * Type itself is ignored, so the value is written only once.
 */
using System;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    [XmlRoot(ElementName = "encode", Namespace = "")]
    public class Encode
    {
        [XmlIgnore] public string Type { get; set; } = "xsd:string";

        [XmlAttribute(AttributeName = "type")]
        public string XsiType
        {
            get { return Type; }
            set { Type = value; }
        }
    }
}
