/*
 * Maps one protest record of a score, with an optional date, place, registry office and amount,
 * onto the IV_IB_AdministracaoCreditoScoreProtesto table via LinqToDB. Each row is keyed by a
 * database identity and linked to its score by ScoreCodigo.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreProtesto")]
    public class AdministracaoCreditoScoreProtesto
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public DateTime? Data { get; set; }
        [Column] 
        public string Uf { get; set; }
        [Column] 
        public string Cidade { get; set; }
        [Column] 
        public string Cartorio { get; set; }
        [Column] 
        public decimal Valor { get; set; }
    }
}
