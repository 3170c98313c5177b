using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    /// <summary>
    /// A protest rule that partners of a contract can be given instead of the contract's own: days,
    /// business or calendar days, the protest message, or no protest at all.
    /// </summary>
    [Table(Name = "IV_IB_InstructionProtest")]
    public class InstrucaoDeProtesto
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        [Column("Days")] public int Dias { get; set; }
        [Column("ProtestInBusinessDays")] public bool ProtestarEmDiaUtil { get; set; }
        [Column("MessageProtest")] public bool MensagemDeProtesto { get; set; }
        [Column("NaoProtesta")] public bool NaoProtesta { get; set; }
    }
}
