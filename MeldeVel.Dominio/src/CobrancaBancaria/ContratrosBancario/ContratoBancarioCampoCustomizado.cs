/*
 * LinqToDB mapping of custom fields on a bank contract; each row holds one Descricao/Valor pair
 * for the contract stored in the ContractBank column.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table("IV_IB_ContractBankData")]
    public class ContratoBancarioCampoCustomizado
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)] public int Codigo { get; set; }
        [Column("ContractBank")] public int ContratoCodigo { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        [Column("Value")] public string Valor { get; set; }
    }
}
