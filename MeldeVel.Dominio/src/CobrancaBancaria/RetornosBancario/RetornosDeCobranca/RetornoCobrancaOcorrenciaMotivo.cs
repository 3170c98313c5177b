using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// A reason code that the bank sent with an occurrence of a return.
    /// </summary>
    [Table(Name = "IV_IB_ReturnBankOcurrenceReason")]
    public class RetornoCobrancaOcorrenciaMotivo
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("ReturnOfBankOccId")] public int OcorrenciaId { get; set; }
        [Column("Code")] public string Motivo { get; set; }
        [Column("Description")] public string Descricao { get; set; }
    }
}
