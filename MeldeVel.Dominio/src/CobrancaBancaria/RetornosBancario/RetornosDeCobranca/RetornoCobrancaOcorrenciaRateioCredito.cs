using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// The part of the credit of an occurrence that the bank put into one account (of one
    /// branch) when it split the credit between branches.
    /// </summary>
    [Table(Name = "IV_IB_RetornoCobrancaOcorrenciaRateioCredito")]
    public class RetornoCobrancaOcorrenciaRateioCredito
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int OcorrenciaCodigo { get; set; }
        [Column] public string NumeroControle { get; set; }
        [Column] public string NossoNumero { get; set; }
        [Column] public string Banco { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string Conta { get; set; }
        [Column] public decimal ValorCredito { get; set; }
        [Column] public decimal ValorEncargo { get; set; }
        [Column] public int FilialId { get; set; }
        [Column] public string ContaContabil { get; set; }
    }
}
