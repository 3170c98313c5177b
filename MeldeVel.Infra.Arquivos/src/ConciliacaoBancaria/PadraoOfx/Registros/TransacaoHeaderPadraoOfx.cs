/*
 * Target of XML deserialization for the BANKACCTFROM block, giving bank code, branch and account;
 * any element missing from the block leaves its field null.
 */
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx.Registros
{
    [XmlRoot("BANKACCTFROM", Namespace = "", IsNullable = true)]
    public class TransacaoHeaderPadraoOfx
    {
        [XmlElement(ElementName = "BANKID")]
        public string CodigoBanco;

        [XmlElement(ElementName = "BRANCHID")]
        public string Agencia;

        [XmlElement(ElementName = "ACCTID")]
        public string Conta;
    }
}
