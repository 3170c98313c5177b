/*
 * Maps bank rows in ODSC, whose AbsEntry key is generated by the database as an identity column.
 * Each row also holds a code, a name, a country and a SWIFT number.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Bancos
{
    [Table(Name = "ODSC")]
    public class Banco
    {
        [Column("AbsEntry", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }

        [Column("BankCode")]
        public string Codigo { get; set; }

        [Column("BankName")]
        public string Nome { get; set; }

        [Column("CountryCod")]
        public string Pais { get; set; }

        [Column("SwiftNum")]
        public string CodigoSwift { get; set; }
    }
}
