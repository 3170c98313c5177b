/*
 * Maps one row of IV_IB_ArquivosAdministracaoDeCredito through LinqToDB attributes. Each property
 * marked [Column] is a table column with the same name. AdminCreditoStatusEnum is not stored; it
 * reads and writes the nullable AdminCreditoStatus column.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    /// <summary>
    /// One boleto sent to a credit bureau (negativation, removal or reconciliation), with the
    /// remessa and retorno it went through and its bureau status.
    /// </summary>
    [Table(Name = "IV_IB_ArquivosAdministracaoDeCredito")]
    public class ArquivosAdministracaoDeCredito
    {
        /// <summary>
        /// An identity column, so the database assigns Codigo when the row is inserted.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int ConvenioId { get; set; }
        [Column] public int RemessaId { get; set; }
        [Column] public int RetornoId { get; set; }
        [Column] public DateTime DataRemessa { get; set; }
        [Column] public int? TipoMovimentoId { get; set; }
        [Column] public int OperacaoId { get; set; }
        [Column] public int? AdminCreditoStatus { get; set; }
        [NotColumn]
        public AdminCreditoStatusEnum AdminCreditoStatusEnum
        {
            // A null status reads as the enum value 0. The setter always stores a number, so
            // setting the enum can never put the column back to null.
            get { return (AdminCreditoStatusEnum)(AdminCreditoStatus ?? 0); }
            set { AdminCreditoStatus = (int)value; }
        }
        [Column] public int BoletoId { get; set; }
        [Column] public int BoletoStatus { get; set; }
        [Column] public string NossoNumero { get; set; }
        [Column] public decimal ValorBoleto { get; set; }
        [Column] public decimal ValorDaParcela { get; set; }
        [Column] public DateTime BoletoVencimento { get; set; }
        /// <summary>
        /// DataDeposito may be null, unlike BoletoVencimento and DataDocumento.
        /// </summary>
        [Column] public DateTime? DataDeposito { get; set; }
        [Column] public DateTime DataDocumento { get; set; }
        [Column] public int EmpresaId { get; set; }
        [Column] public int ContasAReceberId { get; set; }
        [Column] public string DocumentoId { get; set; }
        [Column] public int TipoDocumentoId { get; set; }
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
    }
}
