/*
 * Maps @LGNFEXML rows under a string Code key. Each row holds the NF-e, receipt and cancellation
 * XML as strings and is linked to its document by U_DocEntry and U_ObjType.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    [Table("@LGNFEXML")]
    public class NfeXmlObtaVan
    {
        [Column(Name = "Code", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("U_DocEntry")]
        public int DocumentoId { get; set; }

        [Column("U_ObjType")]
        public string DocumentoTipo { get; set; }

        [Column("U_XMLNFe")]
        public string XmlNfe { get; set; }

        [Column("U_XMLRecibo")]
        public string XmlRecibo { get; set; }

        [Column("U_XMLCancelamento")]
        public string XmlCancelamento { get; set; }
        
    }
}
