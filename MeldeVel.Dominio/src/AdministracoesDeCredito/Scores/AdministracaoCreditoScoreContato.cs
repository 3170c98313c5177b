/*
 * Maps one contact record of a score (phone, e-mail, relationship and flags) onto the
 * IV_IB_AdministracaoCreditoScoreContato table via LinqToDB, where Codigo is a database-generated
 * identity key and ScoreCodigo ties the row to its score.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreContato")]
    public class AdministracaoCreditoScoreContato
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string Telefone { get; set; }
        [Column] 
        public int TipoContato { get; set; }
        [Column] 
        public string Relacao { get; set; }
        [Column]
        public bool NaoPertube { get; set; }
        [Column] 
        public string UltimoContato { get; set; }
        [Column] 
        public bool WhatsApp { get; set; }
        [Column] 
        public string Email { get; set; }
        
    }
}
