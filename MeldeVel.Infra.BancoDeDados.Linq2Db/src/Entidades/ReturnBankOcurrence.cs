/*
 * Holds one row of the billing return-occurrence table as settable properties with no behavior. ID
 * is the only value that cannot be null. Every other number, date and flag is a nullable type, and
 * strings may be null, so code reading a row must handle a missing value in any column. Amounts
 * such as ValueCredit, ValuePaid and ValorAbatimento are decimal?, which keeps exact decimal
 * digits instead of binary floating point.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;

/// <summary>
/// A row of the billing table IV_IB_ReturnBankOcurrence, with the columns its pre-migration creates.
/// </summary>
public class ReturnBankOcurrence
{
    public int ID { get; set; }
    /// <summary>
    /// This is a plain nullable number, not a reference to another object.
    /// </summary>
    public int? ReturnOfBank { get; set; }
    public int? Status { get; set; }
    public int? Situation { get; set; }
    public int? OccurrenceCode { get; set; }
    public DateTime? OccurrenceDate { get; set; }
    public DateTime? CreditDate { get; set; }
    public string Bank { get; set; }
    public string Branch { get; set; }
    /// <summary>
    /// A plain int? value. Nothing in this class links it to a BillOfExchange instance, so any
    /// lookup of that row is up to the caller.
    /// </summary>
    public int? BillOfExchange { get; set; }
    public bool? Payment { get; set; }
    public string TransferorCode { get; set; }
    public string BankPurse { get; set; }
    public string AccountAccounting { get; set; }
    public string OurNumber { get; set; }
    public string ControlNumber { get; set; }
    public string DocumentNumber { get; set; }
    public decimal? ValueCredit { get; set; }
    public decimal? ValueDiscount { get; set; }
    public decimal? ValueInterest { get; set; }
    public decimal? ValueFine { get; set; }
    public decimal? OtherIncreases { get; set; }
    public decimal? ValuePaid { get; set; }
    public decimal? LowInRegistry { get; set; }
    public decimal? CollectionRate { get; set; }
    public decimal? ValueRelease { get; set; }
    public decimal? ValueTax { get; set; }
    public decimal? ValueIOF { get; set; }
    public bool? Identified { get; set; }
    public bool? Manual { get; set; }
    public int? ModeId { get; set; }
    public int? ModeIdPrev { get; set; }
    public string TypeCollect { get; set; }
    public string TypeCollectPrev { get; set; }
    public bool? InstallmentClosed { get; set; }
    public bool? CreateCreditCustomer { get; set; }
    public bool? CreateAdvanceCostumer { get; set; }
    public bool? UseCreditDateForPay { get; set; }
    public bool? NotDownloadBoeWithoutPayment { get; set; }
    public bool? ValueOfBoeDiffOfReturn { get; set; }
    public int? PayDocEntry { get; set; }
    public bool? IsInstGrouped { get; set; }
    public string Divergence { get; set; }
    public int? DocType { get; set; }
    public int? DocEntry { get; set; }
    public string Document { get; set; }
    public int? InstallmentId { get; set; }
    public int? CompanyId { get; set; }
    public string CardCode { get; set; }
    public string CardName { get; set; }
    public bool? IsProcessed { get; set; }
    public string Description { get; set; }
    public DateTime? BoeDueDate { get; set; }
    public int? AdvanceDocEntry { get; set; }
    public string Uf { get; set; }
    public string LogDoProcessamento { get; set; }
    public string QrCodePix { get; set; }
    public string LinkUrlPix { get; set; }
    public string TxIdPix { get; set; }
    public string OcorrenciaNome { get; set; }
    public decimal? ValorAbatimento { get; set; }
    public DateTime? DataVencimentoTitulo { get; set; }
    public int? CodigoLcmDespesasCartorio { get; set; }
    public string NossoNumeroCorrespondente { get; set; }
    public bool? CancelarAbatimento { get; set; }
    public bool? NaoAtualizarDadosCobranca { get; set; }
    public bool? AtualizaDataDeVencimento { get; set; }
}
