/*
 * Maps one payment-history row of a score, holding decimal amounts for each credit category, onto
 * the IV_IB_AdministracaoCreditoScoreHistoricoDePagamento table via LinqToDB, linked by
 * ScoreCodigo.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreHistoricoDePagamento")]
    public class AdministracaoCreditoScoreHistoricoDePagamento
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public string Codigo { get; set; }
        [Column] 
        public int ScoreCodigo { get; set; }
        [Column] 
        public int Identificador { get; set; }
        /// <summary>
        /// IdentificadorEnum is a typed view over the stored Identificador column. Reading it casts
        /// the int to IdentificadorHistoricoPagamentoEnum, and writing it stores the enum's int
        /// value, so the two always stay in sync and only Identificador is persisted. A stored
        /// number with no matching enum member still casts without error.
        /// </summary>
        [NotColumn]
        public IdentificadorHistoricoPagamentoEnum IdentificadorEnum
        {
            get { return (IdentificadorHistoricoPagamentoEnum) Identificador;}
            set { Identificador = (int) value;}
        }
        [Column] 
        public string Tipo { get; set; }
        [Column] 
        public decimal Emprestimos { get; set; }
        [Column] 
        public decimal Financiamentos { get; set; }
        [Column] 
        public decimal CartoesDeCredito { get; set; }
        [Column] 
        public decimal ContasDeConsumo { get; set; }
        [Column] 
        public decimal Consorcio { get; set; }
        [Column]
        public decimal OutrasOperacoes { get; set; }
    }
}
