/*
 * Maps NFN1 rows to properties with Portuguese names by giving each column name explicitly.
 * SeqCode is the key, and FilialId holds BPLId.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.SequenciaDocumento
{
    [Table("NFN1")]
    public class SboSequenciaNotaFiscal
    {
        [Column("SeqCode", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column("SeqName")]
        public string Nome { get; set; }

        [Column("Model")]
        public string ModeloId { get; set; }

        [Column("BPLId")]
        public int FilialId { get; set; }
    }
}
