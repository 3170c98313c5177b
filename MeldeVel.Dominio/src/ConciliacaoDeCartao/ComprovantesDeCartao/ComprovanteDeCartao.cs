/*
 * Maps a row of IV_IB_ComprovanteDeCartao for LinqToDB, with Id generated by the database on
 * insert and every other property a plain column. Its dates are DateTime?, so a step not reached
 * yet is stored as NULL, while Reconhecido and ConciliadoManual are int columns rather than bool.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    /// <summary>
    /// The reconciliation state of one receipt installment: which sale and payment movements it
    /// was matched to, when it was recognised, paid or cancelled, and where the matching came
    /// from (Origem).
    /// </summary>
    [Table(Name = "IV_IB_ComprovanteDeCartao")]
    public class ComprovanteDeCartao
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ComprovanteId { get; set; }
        [Column] public string Comprovante { get; set; }
        [Column] public string Parcela { get; set; }
        [Column] public string NumeroDoDocNsu { get; set; }
        [Column] public string NumeroDoResumoDeVenda { get; set; }
        [Column] public DateTime? DataDoResumoDeVenda { get; set; }
        [Column] public DateTime? DataDeVencimento { get; set; }
        [Column] public DateTime? DataReconhecimento { get; set; }
        [Column] public DateTime? DataDoProcesso { get; set; }
        [Column] public DateTime? DataCancelamento { get; set; }
        [Column] public int Reconhecido { get; set; }
        [Column] public int ConciliadoManual { get; set; }
        /// <summary>
        /// The movement ids are non-nullable ints, so a receipt with no movement assigned holds 0
        /// after construction.
        /// </summary>
        [Column] public int MovimentoVendaId { get; set; }
        [Column] public int MovimentoPagamentoId { get; set; }
        [Column] public string Banco { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string ContaCorrente { get; set; }
        [Column] public string NumeroDoProcessoDeChargeBack { get; set; }
        [Column] public string MotivoCancelamento { get; set; }
        [Column] public string OrigemCancelamento { get; set; }
        /// <summary>
        /// Origem is a bare int with no enum view in this class, so every caller has to use the
        /// same values.
        /// </summary>
        [Column] public int Origem { get; set; }
    }
}
