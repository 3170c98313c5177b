/*
 * Maps one partner of a score, with document, name, entry date, nationality and phone, onto the
 * IV_IB_AdministracaoCreditoScoreSocio table via LinqToDB, linked by ScoreCodigo.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreSocio")]
    public class AdministracaoCreditoScoreSocio
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public string Documento { get; set; }
        [Column] 
        public string NomeOuRazaoSocial { get; set; }
        [Column] 
        public DateTime? DataEntrada { get; set; }
        [Column] 
        public string Nacionalidade { get; set; }
        /// <summary>
        /// Voting capital and total capital are separate decimals stored as given, with no check
        /// between them.
        /// </summary>
        [Column] 
        public decimal CapitalVotante { get; set; }
        [Column] 
        public decimal CapitalTotal { get; set; }
        [Column] 
        public string Telefone { get; set; }
    }
}
