/*
 * Maps @LGNFECONF rows that hold DANFE and PDF paths under a string Code key. FilialId is
 * nullable, so a row with no U_BPLId reads as null.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    [Table("@LGNFECONF")]
    public class NfeConfigObtaVan
    {
        [Column(Name = "Code", IsPrimaryKey = true)]
        public string Codigo { get; set; }
       
        [Column("U_PathDANFE")]
        public string CaminhoDanfe { get; set; }

        [Column("U_PathPDF")]
        public string CaminhoPdf { get; set; }
        
        [Column("U_BPLId")]
        [Nullable]
        public int? FilialId { get; set; }
    }
}
