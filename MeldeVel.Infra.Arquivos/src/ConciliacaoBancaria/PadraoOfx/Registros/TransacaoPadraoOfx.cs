/*
 * Target of XML deserialization for one STMTTRN block. Every value stays a string, so the reader
 * does its own date and amount parsing. A missing element leaves its field null, and the reader
 * uses those nulls to skip empty transactions.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx.Registros
{
    [XmlRoot("STMTTRN", Namespace = "", IsNullable = true)]
    public class TransacaoPadraoOfx
    {
        [XmlElement(ElementName = "TRNTYPE")]
        public string TipoDeLancamento;

        [XmlElement(ElementName = "DTPOSTED")]
        public string DataPostagem;

        [XmlElement(ElementName = "TRNAMT")]
        public string ValorTranscao;

        [XmlElement(ElementName = "FITID")]
        public string Fitid;

        [XmlElement(ElementName = "CHECKNUM")]
        public string CheckNum;

        [XmlElement(ElementName = "REFNUM")]
        public string RefNum;

        [XmlElement(ElementName = "MEMO")]
        public string Oberservacao;
    }
}
