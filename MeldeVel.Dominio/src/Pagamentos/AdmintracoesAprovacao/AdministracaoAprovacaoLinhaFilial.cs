using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// A branch that an approval line covers, with the order value range it may approve there.
    /// </summary>
    [Table("IV_IB_AdministracaoAprovacaoLinhaFilial")]
    public class AdministracaoAprovacaoLinhaFilial
    {
        [Column, PrimaryKey, Identity]
        public int Codigo { get; set; }
        [Column]
        public int AprovacaoLinhaCodigo { get; set; }
        /// <summary>
        /// The same line code as AprovacaoLinhaCodigo, under the name the domain reads.
        /// </summary>
        [NotColumn]
        public int AdministracaoAprovacaoLinhaId { get => AprovacaoLinhaCodigo; set => AprovacaoLinhaCodigo = value; }
        [Column]
        public int FilialCodigo { get; set; }
        [Column]
        public string FilialNome { get; set; }
        [Column]
        public decimal ValorLimitePrevisao { get; set; }
        [Column]
        public decimal ValorMinimoPrevisao { get; set; }
        [Column]
        public decimal ValorLimiteOrdem { get; set; }
        [Column]
        public decimal ValorMinimoOrdem { get; set; }
        [NotColumn]
        public decimal ValorMinimoAprovacao { get; set; }
    }
}
