/*
 * Maps one line of a document, keyed by document id, document type and line number in that order,
 * with its item, currency, quantity, unit price and line total.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class LinhaDocumentoDoSap
    {
        /// <summary>
        /// ServicoDocumentoSap assigns lines to their document by matching the first two key
        /// columns, document id and type.
        /// </summary>
        [Column("DocEntry", IsPrimaryKey = true, IsIdentity = true, PrimaryKeyOrder = 0)]
        public int DocumentoId { get; set; }

        [Column("ObjType", IsPrimaryKey = true, IsIdentity = true, PrimaryKeyOrder = 1)]
        public int TipoDocumento { get; set; }

        [Column("LineNum", IsPrimaryKey = true, IsIdentity = true, PrimaryKeyOrder = 2)]
        public int LinhaId { get; set; }

        [Column("LineStatus")]
        public string Status { get; set; }

        [Column("ItemCode")]
        public string ItemCodigo { get; set; }

        [Column("Dscription")]
        public string ItemNome { get; set; }

        [Column("Currency")]
        public string SiglaMoeda { get; set; }

        [Column("Quantity")]
        public decimal Quantidade { get; set; }

        [Column("Price")]
        public decimal ValorUnitario { get; set; }

        [Column("LineTotal")]
        public decimal ValorTotal { get; set; }
    }
}
