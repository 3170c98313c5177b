/*
 * Maps one positive-billing score result onto the
 * IV_IB_AdministracaoCreditoScoreFaturamentoPositivo table via LinqToDB, linked to its parent
 * score by ScoreCodigo.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreFaturamentoPositivo")]
    public class AdministracaoCreditoScoreFaturamentoPositivo
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public int Score { get; set; }
        [Column] 
        public string Modelo { get; set; }
        [Column] 
        public decimal ValorEmMilhares { get; set; }
        /// <summary>
        /// PontuacaoDe and PontuacaoAte store the bounds of a range as given, and no check ties
        /// Score to that range.
        /// </summary>
        [Column] 
        public int PontuacaoDe { get; set; }
        [Column] 
        public int PontuacaoAte { get; set; }
    }
}
