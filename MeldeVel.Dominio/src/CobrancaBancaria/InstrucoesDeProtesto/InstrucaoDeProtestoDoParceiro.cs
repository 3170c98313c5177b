/*
 * A LinqToDB-mapped row tying a business partner, by code and name, to one protest instruction
 * within a bank contract and company.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    /// <summary>
    /// Gives one partner of a contract a protest instruction.
    /// </summary>
    [Table(Name = "IV_IB_InstructionProtestPartner")]
    public class InstrucaoDeProtestoDoParceiro
    {
        /// <summary>
        /// Database identity; zero means the row is not stored yet, which is how the service tells
        /// an inclusion from an update.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("ContractBankId")] public int ContratoId { get; set; }
        [Column("CompanyId")] public int EmpresaId { get; set; }
        [Column("CardCode")] public string ParceiroCodigo { get; set; }
        [Column("CardName")] public string ParceiroNome { get; set; }
        [Column("InstructionProtestId")] public int InstrucaoProtestoId { get; set; }
    }
}
