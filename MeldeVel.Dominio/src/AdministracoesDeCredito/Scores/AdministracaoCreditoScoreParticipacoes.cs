/*
 * Maps one participation entry of a score, with the company document, name, status, location,
 * negative flag and participant totals, onto the IV_IB_AdministracaoCreditoScoreParticipacoes
 * table via LinqToDB.
 */
using System;
using LinqToDB.Common;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreParticipacoes")]
    public class AdministracaoCreditoScoreParticipacoes
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public string Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string Documento { get; set; }
        [Column] 
        public string NomeDaParticipacao { get; set; }
        [Column] 
        public string StatusDaEmpresa { get; set; }
        [Column] 
        public string CodigoDaPracaDaEmpresa { get; set; }
        /// <summary>
        /// IndicatorDeNegativo is a non-nullable bool, so an absent indicator reads as false.
        /// </summary>
        [Column] 
        public bool IndicatorDeNegativo { get; set; }
        [Column] 
        public DateTime? DataDeAtualizacao { get; set; }
        /// <summary>
        /// PercentualTotalDosParticipantes and NumeroDeParticipantes are stored as given, and
        /// nothing here relates them to the AdministracaoCreditoScoreParticipantes rows.
        /// </summary>
        [Column] 
        public decimal PercentualTotalDosParticipantes { get; set; }
        [Column] 
        public int NumeroDeParticipantes { get; set; }
        [Column] 
        public string CidadeDaEmpresa { get; set; }
        [Column] 
        public string EstadoDaEmpresa { get; set; }
    }
}
