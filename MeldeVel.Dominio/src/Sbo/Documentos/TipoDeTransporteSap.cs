using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    /// <summary>
    /// A shipping type of the SAP company (OSHP).
    /// </summary>
    [Table("OSHP")]
    public class TipoDeTransporteSap
    {
        [Column("TrnspCode")]
        public int Codigo { get; set; }

        [Column("TrnspName")]
        public string Nome { get; set; }
    }
}
