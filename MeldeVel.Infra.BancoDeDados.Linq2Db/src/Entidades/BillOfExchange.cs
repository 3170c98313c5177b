/*
 * Holds one row of the billing bill-of-exchange table as settable properties with no behavior. ID
 * is a long and is the only value that cannot be null. Every other number, date and flag is a
 * nullable type, and strings may be null, so code reading a row must allow any of them to be
 * missing. The TransNotificationValidate procedure in this document refers to columns with the
 * same names in the table it receives as its bill-of-exchange table. The properties commented
 * below are the ones it filters or joins on.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;

/// <summary>
/// A row of the billing table IV_IB_BillOfExchange, with the columns its migrations create.
/// </summary>
public class BillOfExchange
{
    /// <summary>
    /// In that procedure, rows of the installment table point to this value through BoeId.
    /// </summary>
    public long ID { get; set; }
    public string OurNumber { get; set; }
    /// <summary>
    /// The procedure counts only rows whose Status is not 4, 5 or 12. A null Status also fails that
    /// NOT IN test, so such a row is never counted.
    /// </summary>
    public int? Status { get; set; }
    public int? Situation { get; set; }
    /// <summary>
    /// The procedure matches DocEntry, DocType and InstallmentID together against an installment
    /// row's DocEntry, ObjType and InstlmntID. In its LCM branch, DocEntry is compared with TransId
    /// and DocType with ObjType.
    /// </summary>
    public int? DocEntry { get; set; }
    public string CardCode { get; set; }
    public int? ContractBank { get; set; }
    /// <summary>
    /// The procedure joins this to the company table's Id. It counts the row only when that
    /// company's CompanyDb equals the database being validated.
    /// </summary>
    public int? CompanyID { get; set; }
    public string PayMethodCode { get; set; }
    public DateTime? DocDate { get; set; }
    public DateTime? DueDate { get; set; }
    /// <summary>
    /// When an installment row exists for this bill, the procedure uses that row's own
    /// InstallmentId and DocEntry in place of these values.
    /// </summary>
    public int? InstallmentID { get; set; }
    public decimal? InstallmentValue { get; set; }
    public decimal? Correction { get; set; }
    public decimal? InterestContractual { get; set; }
    public decimal? InterestDayOfContract { get; set; }
    public decimal? FineContract { get; set; }
    public decimal? ValueAbatment { get; set; }
    public decimal? ValueDiscount { get; set; }
    public decimal? ValueFineLate { get; set; }
    public decimal? ValueInterestDaysOfLate { get; set; }
    public decimal? OtherIncreases { get; set; }
    public decimal? ValueDocument { get; set; }
    public string DigitalLine { get; set; }
    public string Document { get; set; }
    public string ControlKey { get; set; }
    public int? DocType { get; set; }
    public int? ModeId { get; set; }
    public string Comments { get; set; }
    public int? PayDocEntry { get; set; }
    public bool? SituationByHand { get; set; }
    public bool? IsInstGrouped { get; set; }
    public int? NumberOfPrints { get; set; }
    public int? NumberOfEmailSent { get; set; }
    public int? NumberOfBoeSent { get; set; }
    public int? NumberOfDanfeSent { get; set; }
    public int? NumberOfXmlSent { get; set; }
    public string BoeCurrency { get; set; }
    public bool? IsForeignCurrency { get; set; }
    public int? BoeGeneretedBy { get; set; }
    public bool? BoeSavedByService { get; set; }
    public string CardName { get; set; }
    public decimal? WithholdingTaxLine { get; set; }
    public DateTime? DateCreate { get; set; }
    public string Project { get; set; }
    public string CardFName { get; set; }
    public int? AdvanceDocEntry { get; set; }
    public string Uf { get; set; }
    public DateTime? DataDeEnvio { get; set; }
    public bool? LinhaDigitavelRecalculada { get; set; }
    public bool? ErroAoEnviarEmail { get; set; }
    public string NumeroNfse { get; set; }
    public decimal? Desconto2 { get; set; }
    public decimal? Desconto3 { get; set; }
    public DateTime? DataDoPagamento { get; set; }
    public string QueryNfse { get; set; }
    public decimal? DescontoFinanceiro { get; set; }
    public string QrCodePix { get; set; }
    public string LinkUrlPix { get; set; }
    public string TxIdPix { get; set; }
    public bool? EhNotaFiscalTipoServico { get; set; }
    public int? TipoCobranca { get; set; }
    public string ErroProcessamentoOnLine { get; set; }
    public int? CondicaoDePagamentoCodigo { get; set; }
    public string UfCobranca { get; set; }
    public string CodigoMunicipioCobranca { get; set; }
    public string BeneficiarioFinalCodigo { get; set; }
    public string BeneficiarioFinalNome { get; set; }
    public int? ParcelamentoCartao { get; set; }
    public DateTime? DataEnvioRecorrente { get; set; }
    public string InformacaoCobranca { get; set; }
    public string InscricaoParceiro { get; set; }
    public decimal? TaxaMoeda { get; set; }
    public string NumeroDaFatura { get; set; }
    public string NossoNumeroCorrespondente { get; set; }
    public DateTime? DataDocumento { get; set; }
    public decimal? DespesaCartorio { get; set; }
    public int? CodigoLcmDespesasCartorio { get; set; }
    public bool? BoletoRenegociacaoAlternativa { get; set; }
    public int? ModeloDaNota { get; set; }
    public string CodigoModeloDaNota { get; set; }
    public string ChaveBoletoApi { get; set; }
    public string UltimaOcorrenciaErroEnvioEmail { get; set; }
    public DateTime? DataCredito { get; set; }
    public decimal? ValorPago { get; set; }
    public decimal? ValorJurosPago { get; set; }
    public decimal? ValorMultaPaga { get; set; }
    public decimal? ValorDescontoConcedido { get; set; }
    public decimal? ValorAbatimentoConcedido { get; set; }
    public decimal? TaxaBancaria { get; set; }
    public string ContaVinculadaRetorno { get; set; }
    public DateTime? DataOcorrencia { get; set; }
    public string CloudFioriId { get; set; }
    public string ChaveAcesso { get; set; }
    public DateTime? DataEmissao { get; set; }
    public decimal? ValorNota { get; set; }
}
