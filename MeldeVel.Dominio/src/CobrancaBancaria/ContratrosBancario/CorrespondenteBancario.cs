/*
 * LinqToDB mapping of a corresponding bank: an identity Id, a description, and the bank number
 * stored in the BankCode column.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_CorrespondingBank")]
    public class CorrespondenteBancario
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)] public int Id { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        [Column("BankCode")] public string BancoNumero { get; set; }
    }
}
