/*
 * Maps OITM rows for LinqToDB, keyed by item code, with a name and a group code read as a string.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Itens
{
    [Table("OITM")]
    public class SboItem
    {
        [Column("ItemCode", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("ItemName")]
        public string Nome { get; set; }

        [Column("ItmsGrpCod")]
        public string GrupoCodigo { get; set; }
    }
}
