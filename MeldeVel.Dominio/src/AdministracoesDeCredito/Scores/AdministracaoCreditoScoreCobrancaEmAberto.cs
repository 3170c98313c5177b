/*
 * Maps one open-collection installment row onto the
 * IV_IB_AdministracaoCreditoScoreCobrancaEmAberto table via LinqToDB, links it to a score by
 * ScoreCodigo, and works out the days overdue in memory. The NotColumn description strings are
 * never read from or written to the table, so the caller must fill them.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    [Table("IV_IB_AdministracaoCreditoScoreCobrancaEmAberto")]
    public class AdministracaoCreditoScoreCobrancaEmAberto
    {
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column]
        public int ScoreCodigo { get; set; }
        [Column] 
        public int FilialId { get; set; }
        [Column] 
        public int DocumentoId { get; set; }
        [Column] 
        public int TipoDocumento { get; set; }
        [Column] 
        public int SerieDoDocumento { get; set; }
        [Column] 
        public string ParceiroCodigo { get; set; }
        [Column] 
        public string ParceiroNome { get; set; }
        [Column] 
        public int ParcelaId { get; set; }
        [Column] 
        public DateTime DataDocumento { get; set; }
        [Column] 
        public DateTime DataVencimento { get; set; }
        [Column] 
        public DateTime? DataDaBaixa { get; set; }
        [Column] 
        public string FormaDePagamento { get; set; }
        [Column] 
        public int ContratoId { get; set; }
        [Column] 
        public string NossoNumero { get; set; }
        [Column] 
        public decimal SaldoParcela { get; set; }
        /// <summary>
        /// An unsettled installment (null DataDaBaixa) is measured against DateTime.Today, so its
        /// count grows each day.
        /// </summary>
        [NotColumn] 
        private DateTime DataParaCalculo => DataDaBaixa ?? DateTime.Today;
        /// <summary>
        /// The int cast truncates toward zero, so any partial day is dropped.
        /// </summary>
        [NotColumn]
        private int AxiliarDiasEmAtraso => (int)(DataParaCalculo - DataVencimento).TotalDays;
        /// <summary>
        /// Early or on-time settlement clamps to 0: due on the 10th and paid on the 7th gives -3,
        /// reported as 0, while paid on the 15th gives 5.
        /// </summary>
        [NotColumn] 
        public int DiasAtraso => AxiliarDiasEmAtraso <= 0 ? 0 : AxiliarDiasEmAtraso;
        [NotColumn] 
        public string TipoDocumentoDescricao { get; set; }
        [NotColumn] 
        public string ContratoDescricao { get; set; }
        [NotColumn] 
        public string FormaPagamentoDescricao { get; set; }
        [NotColumn] 
        public string FilialDescricao { get; set; }
    }
}
