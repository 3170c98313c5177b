/*
 * Maps one participant of a participation, pairing the participation's document and name with the
 * participant's own, onto the IV_IB_AdministracaoCreditoScoreParticipantes table via LinqToDB,
 * linked to a score by ScoreCodigo.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreParticipantes")]
    public class AdministracaoCreditoScoreParticipantes
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public string Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string DocumentoDaParticipacao { get; set; }
        [Column] 
        public string NomeDaParticipacao { get; set; }
        [Column] 
        public string DocumentoDoParticipante { get; set; }
        [Column] 
        public string NomeDoParticipante { get; set; }
        [Column] 
        public string TipoDoParticipante { get; set; }
        /// <summary>
        /// The share is a decimal, so fractional percentages are kept exactly, without binary
        /// floating-point rounding.
        /// </summary>
        [Column] 
        public decimal PercentualDeParticipacaoDoParticipante { get; set; }
        [Column] 
        public bool IndicatorDeNegativo { get; set; }
        [Column] 
        public string StatusDoParticipante { get; set; }
    }
}
