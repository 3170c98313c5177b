/*
 * Maps OCFW rows for LinqToDB, keyed by numeric id, with a description and the Postable flag held
 * as a single char.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.ItensDeFormulario
{
    [Table("OCFW")]
    public class SboItensDeFormulario
    {
        [Column("CFWId", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column("CFWName")]
        public string Descricao { get; set; }

        [Column("Postable")]
        public char ItemDaLinhaDoAtivo { get; set; }
    }
}
