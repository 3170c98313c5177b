/*
 * Maps @LGONFSREF rows for an NFS-e under a string Code key. Each row holds the NFS-e and RPS
 * numbers, access key, link, return code, status, model, protocol and protocol date.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    [Table("@LGONFSREF")]
    public class NfseObtaVan
    {
        [Column(Name = "Code", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("U_DocEntry")]
        public int DocumentoId { get; set; }

        [Column("U_ObjType")]
        public string TipoDocumento { get; set; }

        [Column("U_SerialNFSe")]
        public string NumeroNfse { get; set; }

        [Column("U_Chave")]
        public string ChaveAcesso { get; set; }

        [Column("U_SerialRPS")]
        public string NumeroRps { get; set; }

        [Column("U_LinkNFS")]
        public string LinkNfse { get; set; }

        [Column("U_CodRet")]
        public string CodRetorno { get; set; }

        /// <summary>
        /// Status is an int here, while NfseTerceiro and NfseSkil carry StatusNota as a string, so
        /// copying between them needs a conversion.
        /// </summary>
        [Column("U_CodStat")]
        public int Status { get; set; }

        [Column("U_Model")]
        public int Modelo { get; set; }

        [Column("U_Protocolo")]
        public string Protocolo { get; set; }

        [Column("U_DtaProt")]
        public DateTime DataProtocolo { get; set; }
    }
}
