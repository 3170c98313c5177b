/*
 * Persists one line of a remessa to the credit bureau, one line per boleto. LinqToDB maps the
 * [Column] properties, while OperacaoEnum and BoletoStatusEnum are unmapped typed views that cast
 * to and from the stored integers. Setting either enum therefore changes the column it wraps.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// One boleto of a remessa to the credit bureau, with what is asked of it (OperacaoId) and the
    /// boleto's and the bureau's status.
    /// </summary>
    [Table(Name = "IV_IB_AdministracaoDeCreditoRemessaLinha")]
    public class AdminCreditoRemessaLinha
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// Ties the line to its remessa; there is no mapped association, only this id.
        /// </summary>
        [Column] public int RemessaId { get; set; }
        [Column] public int MovimentoId { get; set; }
        [Column] public int OperacaoId { get; set; }
        /// <summary>
        /// No validation in either direction; any integer round-trips, whether or not the enum
        /// names it.
        /// </summary>
        [NotColumn]
        public EnumTipoDeOperacao OperacaoEnum
        {
            get { return (EnumTipoDeOperacao)OperacaoId; }
            set { OperacaoId = (int)value; }
        }
        /// <summary>
        /// Unlike the operation and boleto status, the bureau status has no enum view here and
        /// stays a raw int.
        /// </summary>
        [Column] public int AdminCreditoStatus { get; set; }
        [Column] public int BoletoId { get; set; }
        [Column] public int BoletoStatus { get; set; }
        [NotColumn]
        public StatusDeBoletoEnum BoletoStatusEnum
        {
            get { return (StatusDeBoletoEnum)BoletoStatus; }
            set { BoletoStatus = (int)value; }
        }
        [Column] public string NossoNumero { get; set; }
        /// <summary>
        /// Three amounts are kept apart: the boleto's value, the installment's value and what is
        /// left of the installment.
        /// </summary>
        [Column] public decimal ValorBoleto { get; set; }
        [Column] public decimal ValorParcela { get; set; }
        [Column] public decimal SaldoDaParcela { get; set; }
        [Column] public DateTime BoletoVencimento { get; set; }
        /// <summary>
        /// The only nullable date on the line, so readers must handle a boleto with no payment
        /// date.
        /// </summary>
        [Column] public DateTime? DataPagamento { get; set; }
        [Column] public string MeioDePagamento { get; set; }
        [Column] public DateTime DataDocumento { get; set; }
        [Column] public int EmpresaId { get; set; }
        [Column] public int CotasAReceberId { get; set; }
        [Column] public string DocumentoId { get; set; }
        [Column] public int TipoDeDocumentoId { get; set; }
        [Column] public int ParcelaId { get; set; }
        [Column] public string ParceiroCodigo { get; set; }
        [Column] public string ParceiroNome { get; set; }
        [Column] public string SerialDaNf { get; set; }
        [Column] public string InscricaoSacado { get; set; }
        [Column] public bool NaoIdentificado { get; set; }
        [Column] public string ReservadoSerasa1 { get; set; }
        [Column] public string ReservadoSerasa2 { get; set; }
        [Column] public string ReservadoSerasa3 { get; set; }
        [Column] public int CodigoRetorno { get; set; }
        [Column] public string MotivoBaixa { get; set; }
    }
}
