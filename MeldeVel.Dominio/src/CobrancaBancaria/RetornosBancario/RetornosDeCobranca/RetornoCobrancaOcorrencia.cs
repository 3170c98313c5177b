/*
 * Maps one occurrence row of a bank return with LinqToDB: the slip it matched, the amounts the
 * bank reported, and flags that steer how it settles the installment. ValidarRetorno fills most
 * slip fields plus the status, situation and divergence; CancelarValidacao clears the grouping,
 * divergence and value flags. Status and mode are stored as ints and exposed as enums by casting.
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// One occurrence of a bank return: the slip it was identified with, the values the bank
    /// reported and how the return settles the installment. The descriptions, reasons and credit
    /// splits are filled apart.
    /// </summary>
    [Table(Name = "IV_IB_ReturnBankOcurrence")]
    public class RetornoCobrancaOcorrencia
    {
        /// <summary>
        /// Both lists start empty, so split rows can be added while parsing and read during
        /// validation without null checks. Neither is a column, so they are loaded and saved
        /// separately.
        /// </summary>
        public RetornoCobrancaOcorrencia()
        {
            Motivos = new List<RetornoCobrancaOcorrenciaMotivo>();
            RateiosCredito = new List<RetornoCobrancaOcorrenciaRateioCredito>();
        }

        /// <summary>
        /// Identity key filled by the database; split rows are matched to their occurrence by this
        /// code.
        /// </summary>
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("ReturnOfBank")] public int RetornoId { get; set; }
        [Column("Status")] public int Status { get; set; }
        /// <summary>
        /// Situation and status come from the bank configuration on a match; an unmatched
        /// occurrence gets situation 0 and NaoInformado.
        /// </summary>
        [Column("Situation")] public int Situacao { get; set; }
        [Column("OccurrenceCode")] public string OcorrenciaCodigo { get; set; }
        /// <summary>
        /// Compared with the slip's posting date during validation; a later posting date writes a
        /// divergence note.
        /// </summary>
        [Column("OccurrenceDate")] public DateTime DataOcorrencia { get; set; }
        /// <summary>
        /// Replaced by the caller's credit date during validation for Liquidado or BaixaEmCartorio
        /// occurrences, when the contract allows it.
        /// </summary>
        [Column("CreditDate")] public DateTime DataCredito { get; set; }
        [Column("Bank")] public string Banco { get; set; }
        [Column("Branch")] public string Agencia { get; set; }
        [Column("BillOfExchange")] public int BoletoId { get; set; }
        /// <summary>
        /// Set when the bancoSifra flag is on and the occurrence identification reads 02. A
        /// Liquidado occurrence without it can be held back by the contract.
        /// </summary>
        [Column("Payment")] public bool Pago { get; set; }
        [Column("TransferorCode")] public string Convenio { get; set; }
        [Column("BankPurse")] public string Carteira { get; set; }
        [Column("AccountAccounting")] public string ContaBancaria { get; set; }
        [Column("OurNumber")] public string NossoNumero { get; set; }
        [Column("ControlNumber")] public string NumeroControle { get; set; }
        [Column("DocumentNumber")] public string Documento { get; set; }
        /// <summary>
        /// Copied from the slip on a match, falling back to the document value when the slip's
        /// installment value is zero.
        /// </summary>
        [Column] public decimal ValorDaParcela { get; set; }
        /// <summary>
        /// For banks EhSantander recognises, this holds the paid value when that is below the bank
        /// credit and a discount exists; otherwise it holds the bank credit.
        /// </summary>
        [Column("ValueCredit")] public decimal ValorCredito { get; set; }
        [Column("ValueDiscount")] public decimal Desconto { get; set; }
        [Column("ValueInterest")] public decimal Juros { get; set; }
        [Column("ValueFine")] public decimal Multa { get; set; }
        [Column("OtherIncreases")] public decimal OutrasTaxas { get; set; }
        [Column("ValuePaid")] public decimal ValorPago { get; set; }
        /// <summary>
        /// Notary charge, filled only when the status is BaixaEmCartorio.
        /// </summary>
        [Column("LowInRegistry")] public decimal BaixaEmCartorio { get; set; }
        [Column("CollectionRate")] public decimal TaxaBancaria { get; set; }
        [Column("ValueRelease")] public decimal ValorDeLancamento { get; set; }
        [Column("ValueTax")] public decimal JurosDoDesconto { get; set; }
        [Column("ValueIOF")] public decimal IofDoDesconto { get; set; }
        /// <summary>
        /// True once a slip of the contract is matched; BoletoId and the document and partner
        /// fields are then copied from that slip.
        /// </summary>
        [Column("Identified")] public bool Identificado { get; set; }
        [Column("Manual")] public bool Manual { get; set; }
        /// <summary>
        /// Starts as read. If undefined, it takes the slip's mode before the configuration lookup,
        /// and is then replaced by the configuration's mode.
        /// </summary>
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("ModeIdPrev")] public int ModalidadeAnterior { get; set; }
        [Column("TypeCollect")] public string TipoDeCobranca { get; set; }
        [Column("TypeCollectPrev")] public string TipoDeCobrancaAnterior { get; set; }
        /// <summary>
        /// Set only for payment statuses, from the slip and the contract.
        /// </summary>
        [Column("InstallmentClosed")] public bool ParcelaFechada { get; set; }
        [Column("CreateCreditCustomer")] public bool GeraCreditoParaCliente { get; set; }
        [Column("CreateAdvanceCostumer")] public bool GeraAdiantamentoParaCliente { get; set; }
        [Column("UseCreditDateForPay")] public bool UsarDataCreditoParaBaixa { get; set; }
        /// <summary>
        /// Copied from the contract when a Liquidado occurrence has no payment and is held as
        /// NaoAlterar.
        /// </summary>
        [Column("NotDownloadBoeWithoutPayment")] public bool NaoProcessarOcorrenciaSemPagamento { get; set; }
        /// <summary>
        /// Cleared on each match and by CancelarValidacao. Together with ParcelasAgrupadas, it
        /// yields a divergence saying the occurrence will not be processed.
        /// </summary>
        [Column("ValueOfBoeDiffOfReturn")] public bool ValorBoletoDivergenteRetorno { get; set; }
        /// <summary>
        /// Any value above zero on any occurrence makes CancelarValidacao refuse the whole return.
        /// </summary>
        [Column("PayDocEntry")] public int CodigoContaReceber { get; set; }
        [Column("IsInstGrouped")] public bool ParcelasAgrupadas { get; set; }
        /// <summary>
        /// Reset to empty text on each validation. Most checks overwrite it, while credit-split
        /// mismatches append comma-separated notes.
        /// </summary>
        [Column("Divergence")] public string Divergencia { get; set; }
        [Column("DocType")] public int TipoDeDocumento { get; set; }
        [Column("DocEntry")] public int DocumentoId { get; set; }
        [Column("Document")] public string SerialNf { get; set; }
        [Column("InstallmentId")] public int ParcelaId { get; set; }
        [Column("CompanyId")] public int EmpresaId { get; set; }
        [Column("CardCode")] public string ParceiroCodigo { get; set; }
        [Column("CardName")] public string ParceiroNome { get; set; }
        [Column("IsProcessed")] public bool Processado { get; set; }
        [Column("Description")] public string OcorrenciaDescricao { get; set; }
        [Column] public DateTime DataDoDocumento { get; set; }
        [Column] public DateTime VencimentoBoleto { get; set; }
        [Column("AdvanceDocEntry")] public int CodigoAdiantamento { get; set; }
        [Column] public string Uf { get; set; }
        [Column] public string LogDoProcessamento { get; set; }
        [Column] public string QrCodePix { get; set; }
        [Column] public string LinkUrlPix { get; set; }
        [Column] public string TxIdPix { get; set; }
        [Column] public string OcorrenciaNome { get; set; }
        [Column] public decimal ValorAbatimento { get; set; }
        /// <summary>
        /// Nullable, unlike the other dates, so an absent due date stays distinguishable from a
        /// real one.
        /// </summary>
        [Column] public DateTime? DataVencimentoTitulo { get; set; }
        [Column] public int CodigoLcmDespesasCartorio { get; set; }
        [Column] public string NossoNumeroCorrespondente { get; set; }
        [Column] public bool CancelarAbatimento { get; set; }
        [Column] public bool NaoAtualizarDadosCobranca { get; set; }
        [Column] public bool AtualizaDataDeVencimento { get; set; }

        [NotColumn] public List<RetornoCobrancaOcorrenciaMotivo> Motivos { get; set; }
        [NotColumn] public List<RetornoCobrancaOcorrenciaRateioCredito> RateiosCredito { get; set; }
        [NotColumn] public bool LicenciamentoInvalido { get; set; }
        [NotColumn] public string EmpresaDescricao { get; set; }
        [NotColumn] public string ModalidadeDescricao { get; set; }
        [NotColumn] public string ModalidadeAnteriorDescricao { get; set; }
        [NotColumn] public string TipoDeDocumentoDescricao { get; set; }
        [NotColumn] public string SituacaoDescricao { get; set; }
        [NotColumn] public string StatusDescricao { get; set; }

        // Cost centres and bank debit of the return, shown beside its occurrences.
        [NotColumn] public string CentroDeLucro { get; set; }
        [NotColumn] public string CentroDeLucro2 { get; set; }
        [NotColumn] public string CentroDeLucro3 { get; set; }
        [NotColumn] public string CentroDeLucro4 { get; set; }
        [NotColumn] public string CentroDeLucro5 { get; set; }
        [NotColumn] public decimal DebitoDoBanco { get; set; }
        [NotColumn] public decimal DebitoDoBancoManual { get; set; }

        [NotColumn]
        public StatusDeBoletoEnum StatusEnum
        {
            get => (StatusDeBoletoEnum)Status;
            set => Status = (int)value;
        }

        [NotColumn]
        public ModalidadeDeBoletoEnum ModalidadeEnum
        {
            get => (ModalidadeDeBoletoEnum)ModalidadeId;
            set => ModalidadeId = (int)value;
        }
    }
}
