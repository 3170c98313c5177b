/*
 * Maps one debt entry reported under a score onto the IV_IB_AdministracaoCreditoScoreDebito table
 * via LinqToDB, where ScoreCodigo links it to the score and Codigo is a database-generated
 * identity key.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreDebito")]
    public class AdministracaoCreditoScoreDebito
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string Contrato { get; set; }
        [Column] 
        public string TipoDebito { get; set; }
        [Column] 
        public decimal Valor { get; set; }
        /// <summary>
        /// Both dates are nullable, so an entry with no inclusion or due date is stored as NULL
        /// rather than as a default date.
        /// </summary>
        [Column] 
        public DateTime? DataInclusao { get; set; }
        [Column] 
        public DateTime? DataVencimento { get; set; }
        [Column] 
        public string Uf { get; set; }
        [Column] 
        public string Cidade { get; set; }
        [Column]
        public string Credor { get; set; }
    }
}
