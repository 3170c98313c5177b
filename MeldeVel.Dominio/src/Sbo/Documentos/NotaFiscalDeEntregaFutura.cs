/*
 * Reads the isIns column per document id as a raw string, with no interpretation of its values.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class NotaFiscalDeEntregaFutura
    {
        [Column(Name = "DocEntry", IsPrimaryKey = true)]
        public int DocumentoId { get; set; }

        [Column(Name = "isIns")]
        public string EntregaFutura { get; set; }
    }
}
