/*
 * Reads card receipt installments from the view IV_IB_View_ComprovanteDeCartaoSap through
 * LinqToDB. Next to the view's data it carries the working values a reconciliation needs. Columns
 * come from the view, while the [NotColumn] members at the end are never read or written by
 * LinqToDB and exist only on the object in memory. Unlike ComprovanteDeCartao, every date here is
 * a non-nullable DateTime.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    /// <summary>
    /// One installment of a card receipt as SAP holds it (read from the view
    /// IV_IB_View_ComprovanteDeCartaoSap), with the reconciliation state kept for it here. The
    /// accounts, cost centres and action are set while a reconciliation runs.
    /// </summary>
    [Table(Name = "IV_IB_View_ComprovanteDeCartaoSap")]
    public class ComprovanteDeCartaoSap
    {
        /// <summary>
        /// Id has no IsPrimaryKey or IsIdentity flag, unlike the table classes, so LinqToDB treats
        /// it as an ordinary column of the view.
        /// </summary>
        [Column] public int Id { get; set; }
        [Column] public int DocNumero { get; set; }
        [Column] public int FilialId { get; set; }
        [Column] public string CodigoDoParceiro { get; set; }
        [Column] public string NomeDoParceiro { get; set; }
        [Column] public string Comprovante { get; set; }
        [Column] public string NumeroDoDocNsu { get; set; }
        [Column] public string Parcela { get; set; }
        [Column] public decimal ValorDaParcela { get; set; }
        [Column] public DateTime DataDoDocumento { get; set; }
        [Column] public DateTime DataTransacaoCartao { get; set; }
        [Column] public DateTime DataDeVencimento { get; set; }
        [Column] public DateTime DataDoResumoDeVenda { get; set; }
        [Column] public DateTime DataDoReconhecimento { get; set; }
        [Column] public DateTime DataDoProcesso { get; set; }
        [Column] public DateTime DataDaBaixa { get; set; }
        [Column] public DateTime DataDoCancelamento { get; set; }
        [Column] public string NumeroDoResumoDeVenda { get; set; }
        [Column] public int Reconhecido { get; set; }
        [Column] public int ConciliadoManual { get; set; }
        [Column] public int Baixado { get; set; }
        [Column] public int DocBaixa { get; set; }
        [Column] public int MovimentoVendaId { get; set; }
        [Column] public int MovimentoPagamentoId { get; set; }
        [Column] public string Banco { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string ContaCorrente { get; set; }
        [Column] public string NumeroDoProcessoDeChargeBack { get; set; }
        [Column] public string MotivoDoCancelamento { get; set; }
        [Column] public string OrigemDoCancelamento { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public string Historico { get; set; }

        /// <summary>
        /// Every member from here on starts at its default on each object read from the view: enums
        /// at their zero value, strings null, ValorComissao 0 and HabilitarCentrosDeCustos false.
        /// They must be filled on that same instance before use, and they are lost when the row is
        /// read again.
        /// </summary>
        [NotColumn] public TipoDeMovimentoCartaoEnum TipoMovimentoEnum { get; set; }
        [NotColumn] public TipoAcaoDeComprovanteDeCartaoEnum TipoDeAcaoEnum { get; set; }
        [NotColumn] public string ContaContabil { get; set; }
        [NotColumn] public string ContaContabilBaixa { get; set; }
        [NotColumn] public string ContaContabilCancelamento { get; set; }
        [NotColumn] public string ContaContabilComissao { get; set; }
        /// <summary>
        /// Decimal, so a commission amount is kept exactly; 0 is also its value before anything
        /// sets it.
        /// </summary>
        [NotColumn] public decimal ValorComissao { get; set; }
        [NotColumn] public bool HabilitarCentrosDeCustos { get; set; }
        [NotColumn] public string CentroDeCustos1 { get; set; }
        [NotColumn] public string CentroDeCustos2 { get; set; }
        [NotColumn] public string CentroDeCustos3 { get; set; }
        [NotColumn] public string CentroDeCustos4 { get; set; }
        [NotColumn] public string CentroDeCustos5 { get; set; }
    }
}
