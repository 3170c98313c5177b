/*
 * Maps one record of a recent inquiry on a score, with an optional date and the inquirer's code
 * and name, onto the IV_IB_AdministracaoCreditoScoreUltimaConsulta table via LinqToDB, linked to
 * its score by ScoreCodigo.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreUltimaConsulta")]
    public class AdministracaoCreditoScoreUltimaConsulta
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public DateTime? DataOcorrencia { get; set; }
        [Column] 
        public string Consultante { get; set; }
        [Column] 
        public string NomeDoConsultante { get; set; }
    }
}
