/*
 * Maps one company linked to a score, with role, entry date, nationality, marital status and term
 * of office, onto the IV_IB_AdministracaoCreditoScoreEmpresa table via LinqToDB, where ScoreCodigo
 * links it to the score.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreEmpresa")]
    public class AdministracaoCreditoScoreEmpresa
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string Cnpj { get; set; }
        [Column] 
        public string RazaoSocial { get; set; }
        [Column] 
        public string Cargo { get; set; }
        [Column] 
        public DateTime? DataEntrada { get; set; }
        [Column] 
        public string Nacionalidade { get; set; }
        [Column] 
        public string EstadoCivil { get; set; }
        /// <summary>
        /// The term start and end are nullable and set independently, and nothing here checks that
        /// the end falls after the start.
        /// </summary>
        [Column] 
        public DateTime? DataInicioMandato { get; set; }
        [Column] 
        public DateTime? DataFimMandato { get; set; }
    }
}
