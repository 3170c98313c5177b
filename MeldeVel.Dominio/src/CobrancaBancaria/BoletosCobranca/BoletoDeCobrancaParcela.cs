/*
 * Maps one row of IV_IB_BillOfExchangeInstallment through LinqToDB. BoletoId ties the row to its
 * slip, so several rows can point at the same slip. Only the attributed columns reach the table:
 * the enum view writes through to TipoDocumento, and the NotColumn note fields stay empty until
 * something fills them.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// One SAP installment carried by a slip; a slip that groups installments has several. The
    /// note data (key, number, series, status) is filled from the SAP document and not stored.
    /// </summary>
    [Table(Name = "IV_IB_BillOfExchangeInstallment")]
    public class BoletoDeCobrancaParcela
    {
        /// <summary>
        /// Identity key assigned by the database on insert.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column("BoeId")] public int BoletoId { get; set; }
        [Column("DocType")] public int TipoDocumento { get; set; }
        [Column("DocEntry")] public int DocumentoId { get; set; }
        [Column("Document")] public string SerialNota { get; set; }
        [Column("InstallmentId")] public int Parcela { get; set; }
        [Column("InstallmentValue")] public decimal ValorDaParcela { get; set; }
        [Column("DicountValue")] public decimal ValorDoDesconto { get; set; }
        [Column("FineValue")] public decimal ValorDeJuros { get; set; }
        [Column("DocumentValue")] public decimal ValorDoDocumento { get; set; }
        [Column("WithholdingTaxLine")] public decimal ValorImpostoRetidoPagamento { get; set; }
        [Column("CompanyID")] public int EmpresaId { get; set; }
        [Column] public string NumeroNfse { get; set; }
        [Column] public decimal ValorDeMulta { get; set; }

        /// <summary>
        /// Casts without a range check; setting it writes TipoDocumento.
        /// </summary>
        [NotColumn] public TipoDeDocumentoDeBoletoEnum TipoDeDocumentoEnum { get => (TipoDeDocumentoDeBoletoEnum)TipoDocumento; set => TipoDocumento = (int)value; }
        [NotColumn] public int Status { get; set; }
        [NotColumn] public int FilialId { get; set; }
        /// <summary>
        /// The SAP object type is the absolute value of the stored document type, so a stored -5
        /// and a stored 5 both give 5.
        /// </summary>
        [NotColumn] public int TipoDoObjetoDoSap => Math.Abs(TipoDocumento);
        [NotColumn] public string ChaveAcesso { get; set; }
        [NotColumn] public DateTime? DataEmissao { get; set; }
        [NotColumn] public decimal ValorNota { get; set; }
        [NotColumn] public string NumeroNota { get; set; }
        [NotColumn] public string SerieNota { get; set; }
        [NotColumn] public string StatusNota { get; set; }
    }
}
