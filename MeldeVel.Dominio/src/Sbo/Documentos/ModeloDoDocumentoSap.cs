/*
 * Maps rows of the ONFM table, keyed by AbsEntry, to a model id with its code, name and
 * description.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    [Table("ONFM")]
    public class ModeloDoDocumentoSap
    {
        [Column("AbsEntry", IsPrimaryKey = true)]
        public int ModeloId { get; set; }
        [Column("NfmCode")]
        public string Codigo { get; set; }
        [Column("NfmName")]
        public string Nome { get; set; }
        [Column("NfmDescrip")]
        public string Descricao { get; set; }
    }
}
