/*
 * Maps one address recorded for a score onto the IV_IB_AdministracaoCreditoScoreEndereco table via
 * LinqToDB, with a database identity key and ScoreCodigo linking it to the score.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreEndereco")]
    public class AdministracaoCreditoScoreEndereco
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string TipoLogradouro { get; set; }
        [Column] 
        public string Logradouro { get; set; }
        /// <summary>
        /// Numero and Cep are strings, so values with letters or leading zeros keep their exact
        /// form.
        /// </summary>
        [Column] 
        public string Numero { get; set; }
        [Column] 
        public string Complemento { get; set; }
        [Column] 
        public string Bairro { get; set; }
        [Column] 
        public string Cidade { get; set; }
        [Column] 
        public string Uf { get; set; }
        [Column] 
        public string Cep { get; set; }
        /// <summary>
        /// Latitude and Longitude are held as text, so any numeric use needs parsing by the caller.
        /// </summary>
        [Column] 
        public string Latitude { get; set; }
        [Column] 
        public string Longitude { get; set; }
        [Column] 
        public string Responsavel { get; set; }
    }
}
