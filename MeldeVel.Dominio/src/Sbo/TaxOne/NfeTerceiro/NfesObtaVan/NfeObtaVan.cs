/*
 * Maps @LGNFEREF rows under a string Code key. Each row holds an NF-e's return code, numeric
 * status, model, key, generation date, receipt and protocol. U_DocEntry and U_ObjType name the
 * source document, the same pair of columns that @LGNFEXML uses.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    [Table("@LGNFEREF")]
    public class NfeObtaVan
    {
        [Column(Name = "Code", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("U_CodRet")]
        public string CodRetorno { get; set; }

        [Column("U_CodStat")]
        public int StatusNfe { get; set; }

        [Column("U_DocEntry")]
        public int DocumentoId { get; set; }

        [Column("U_ObjType")]
        public string DocumentoTipo { get; set; }

        [Column("U_Model")]
        public int Modelo { get; set; }

        [Column("U_Chave")]
        public string Chave { get; set; }

        [Column("U_DtaGeracao")]
        public DateTime DataGeracao { get; set; }

        [Column("U_Recibo")]
        public string Recibo { get; set; }

        [Column("U_Protocolo")]
        public string Protocolo { get; set; }
    }
}
