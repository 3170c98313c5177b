/*
 * LinqToDB mapping for table IV_IB_BankFieldOccr. Each row pairs a bank code's field name with an
 * occurrence field name, and Id is a database-generated identity key.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia
{
    [Table("IV_IB_BankFieldOccr")]
    public class BancoCampoDaOcorrencia
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column("BankCode")]
        public string BancoCodigo { get; set; }
        [Column("BankField")]
        public string CampoDoBanco { get; set; }
        [Column("OccrField")]
        public string CampoDaOcorrencia { get; set; }
    }
}
