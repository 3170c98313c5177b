/*
 * Maps one row of the IV_IB_BillOfExchange table through LinqToDB, with most properties given
 * English column names. Unmapped properties hold data that other code fills in memory: names shown
 * beside codes, printing totals, remittance errors and the API exchange. Enumerated values are
 * stored as ints with typed wrappers that cast both ways. Several read-only properties are
 * computed from stored columns each time they are read. The constructor makes Parcelas start empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// A slip (boleto) issued for an installment of a SAP document, or for several grouped
    /// installments (Parcelas), with its values, status and the counters of what the service did
    /// with it. Names shown beside codes, the SAP document and the API exchange are not stored
    /// here.
    /// </summary>
    [Table(Name = "IV_IB_BillOfExchange")]
    public class BoletoDeCobranca
    {
        /// <summary>
        /// Only Parcelas gets a value here. Other references start null and dates start at
        /// DateTime.MinValue, so a slip built without a due date reports a DiasDeAtraso of several
        /// hundred thousand days.
        /// </summary>
        public BoletoDeCobranca()
        {
            Parcelas = new List<BoletoDeCobrancaParcela>();
        }

        /// <summary>
        /// Identity key, exposed as Codigo but stored in column ID; the database assigns it.
        /// </summary>
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("OurNumber")] public string NossoNumero { get; set; }
        /// <summary>
        /// Raw status behind StatusEnum. Situacao below has no typed view in this class, and its
        /// label SituacaoNome is not stored.
        /// </summary>
        [Column("Status")] public int Status { get; set; }
        [Column("Situation")] public int Situacao { get; set; }
        [Column("DocEntry")] public int DocumentoId { get; set; }
        [Column("CardCode")] public string ParceiroCodigo { get; set; }
        [Column("ContractBank")] public int ContratoId { get; set; }
        [Column("CompanyID")] public int EmpresaId { get; set; }
        [Column("PayMethodCode")] public string MeioDePagamento { get; set; }
        [Column("DocDate")] public DateTime DataLancamento { get; set; }
        /// <summary>
        /// DiasDeAtraso compares only the date part with today: due on the 10th and read on the
        /// 13th gives 3; read on the 9th it gives -1.
        /// </summary>
        [Column("DueDate")] public DateTime DataVencimento { get; set; }
        [Column("InstallmentID")] public int ParcelaId { get; set; }
        /// <summary>
        /// The class stores each amount as given and computes no total from them; ValorDocumento is
        /// its own column, not a sum of the others.
        /// </summary>
        [Column("InstallmentValue")] public decimal ValorDaParcela { get; set; }
        [Column("Correction")] public decimal ValorDeCorrecao { get; set; }
        [Column("InterestContractual")] public decimal JurosContratual { get; set; }
        [Column("InterestDayOfContract")] public decimal JurosDeMoraDoContrato { get; set; }
        [Column("FineContract")] public decimal MultaContratual { get; set; }
        [Column("ValueAbatment")] public decimal ValorDeAbatimento { get; set; }
        [Column("ValueDiscount")] public decimal Desconto { get; set; }
        [Column("ValueFineLate")] public decimal MultaPorAtraso { get; set; }
        [Column("ValueInterestDaysOfLate")] public decimal JurosPorAtraso { get; set; }
        [Column("OtherIncreases")] public decimal OutrasTaxas { get; set; }
        [Column("ValueDocument")] public decimal ValorDocumento { get; set; }
        [Column("DigitalLine")] public string LinhaDigitavel { get; set; }
        [Column("Document")] public string SerialDaNf { get; set; }
        /// <summary>
        /// SeuNumero returns this same value, so changing the control number also changes
        /// SeuNumero.
        /// </summary>
        [Column("ControlKey")] public string NumeroDeControle { get; set; }
        /// <summary>
        /// May hold a negative type. TipoDoObjetoDoSap applies Math.Abs to it, which throws
        /// OverflowException only for int.MinValue, while TipoDeDocumentoEnum casts the signed
        /// value unchanged.
        /// </summary>
        [Column("DocType")] public int TipoDeDocumento { get; set; }
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("Comments")] public string Observacoes { get; set; }
        [Column("PayDocEntry")] public int CodigoDoContasReceber { get; set; }
        [Column("SituationByHand")] public bool SituacaoManual { get; set; }
        /// <summary>
        /// A stored flag only; the class does not check it against Parcelas, which is not mapped
        /// and starts empty on every load.
        /// </summary>
        [Column("IsInstGrouped")] public bool ParcelasAgrupadas { get; set; }
        /// <summary>
        /// These counters start at zero for a new instance; nothing in this class increments them.
        /// </summary>
        [Column("NumberOfPrints")] public int NrImpressao { get; set; }
        [Column("NumberOfEmailSent")] public int NrEmailEnviado { get; set; }
        [Column("NumberOfBoeSent")] public int NrBoletoEnviado { get; set; }
        [Column("NumberOfDanfeSent")] public int NrDanfeEnviado { get; set; }
        [Column("NumberOfXmlSent")] public int NrXmlEnviado { get; set; }
        [Column("BoeCurrency")] public string MoedaDoBoleto { get; set; }
        /// <summary>
        /// Stored independently of MoedaDoBoleto and TaxaMoeda; the class keeps no rule between
        /// them.
        /// </summary>
        [Column("IsForeignCurrency")] public bool MoedaEstrangeira { get; set; }
        [Column("BoeGeneretedBy")] public int BoletoGeradoPor { get; set; }
        [Column("BoeSavedByService")] public bool BoletoSalvoPeloServico { get; set; }
        [Column("CardName")] public string ParceiroNome { get; set; }
        [Column("WithholdingTaxLine")] public decimal ImpostoRetinoNoPagamento { get; set; }
        /// <summary>
        /// Non-nullable dates like this one hold DateTime.MinValue when unset, whereas
        /// DataEnvioRecorrente and DataEmissao can be null.
        /// </summary>
        [Column("DateCreate")] public DateTime DataGeracaoBoleto { get; set; }
        [Column("Project")] public string Projeto { get; set; }
        [Column("CardFName")] public string ParceiroNomeFantasia { get; set; }
        [Column("AdvanceDocEntry")] public int CodigoDoAdiantamento { get; set; }
        [Column] public string Uf { get; set; }
        [Column] public DateTime DataDeEnvio { get; set; }
        [Column] public bool LinhaDigitavelRecalculada { get; set; }
        [Column] public bool ErroAoEnviarEmail { get; set; }
        [Column] public string NumeroNfse { get; set; }
        [Column] public decimal Desconto2 { get; set; }
        [Column] public decimal Desconto3 { get; set; }
        [Column] public DateTime DataDoPagamento { get; set; }
        [Column] public string QueryNfse { get; set; }
        [Column] public decimal DescontoFinanceiro { get; set; }
        [Column] public string QrCodePix { get; set; }
        [Column] public string LinkUrlPix { get; set; }
        /// <summary>
        /// TxidPixDb exposes this same value read-only.
        /// </summary>
        [Column] public string TxIdPix { get; set; }
        [Column] public bool EhNotaFiscalTipoServico { get; set; }
        [Column] public int TipoCobranca { get; set; }
        [Column] public string ErroProcessamentoOnLine { get; set; }
        [Column] public int CondicaoDePagamentoCodigo { get; set; }
        [Column] public string UfCobranca { get; set; }
        [Column] public string CodigoMunicipioCobranca { get; set; }
        [Column] public string BeneficiarioFinalCodigo { get; set; }
        [Column] public string BeneficiarioFinalNome { get; set; }
        [Column] public int ParcelamentoCartao { get; set; }
        /// <summary>
        /// One of the two nullable dates, so its null is distinct from any date, unlike the
        /// non-nullable dates above.
        /// </summary>
        [Column] public DateTime? DataEnvioRecorrente { get; set; }
        [Column] public string InformacaoCobranca { get; set; }
        [Column] public string InscricaoParceiro { get; set; }
        [Column] public decimal TaxaMoeda { get; set; }
        [Column] public string NumeroDaFatura { get; set; }
        [Column] public string NossoNumeroCorrespondente { get; set; }
        [Column] public DateTime DataDocumento { get; set; }
        [Column] public decimal DespesaCartorio { get; set; }
        [Column] public int CodigoLcmDespesasCartorio { get; set; }
        [Column] public bool BoletoRenegociacaoAlternativa { get; set; }
        [Column] public int ModeloDaNota { get; set; }
        [Column] public string CodigoModeloDaNota { get; set; }
        [Column] public string ChaveBoletoApi { get; set; }
        [Column] public string UltimaOcorrenciaErroEnvioEmail { get; set; }
        [Column] public DateTime DataCredito { get; set; }
        [Column] public decimal ValorPago { get; set; }
        [Column] public decimal ValorJurosPago { get; set; }
        [Column] public decimal ValorMultaPaga { get; set; }
        [Column] public decimal ValorDescontoConcedido { get; set; }
        [Column] public decimal ValorAbatimentoConcedido { get; set; }
        [Column] public decimal TaxaBancaria { get; set; }
        [Column] public string ContaVinculadaRetorno { get; set; }
        [Column] public DateTime DataOcorrencia { get; set; }
        [Column] public string ChaveAcesso { get; set; }
        [Column] public DateTime? DataEmissao { get; set; }
        [Column] public decimal ValorNota { get; set; }
        [Column] public string NumeroNota { get; set; }
        [Column] public string SerieNota { get; set; }
        [Column] public string StatusNota { get; set; }

        /// <summary>
        /// LinqToDB skips properties marked NotColumn on read and write, so values placed in them
        /// live only in memory and must be filled again after each load.
        /// </summary>
        [NotColumn] public string Contrato { get; set; }
        [NotColumn] public string Empresa { get; set; }
        [NotColumn] public string EmpresaDescricao { get; set; }
        [NotColumn] public string BancoDeDados { get; set; }
        [NotColumn] public string ProjetoNome { get; set; }
        [NotColumn] public string SituacaoNome { get; set; }
        [NotColumn] public string StatusNome { get; set; }
        [NotColumn] public string UfCobrancaNome { get; set; }
        [NotColumn] public string MunicipioCobranca { get; set; }
        [NotColumn] public DocumentoDoSap DocumentoSap { get; set; }
        [NotColumn] public string ObservacaoAbertura { get; set; }
        [NotColumn] public string ObservacaoEncerramento { get; set; }
        /// <summary>
        /// The public setter can replace the list the constructor made, including with null.
        /// </summary>
        [NotColumn] public List<BoletoDeCobrancaParcela> Parcelas { get; set; }

        /// <summary>
        /// The grouped installments as text for the slip, for example "NF 10 Parcela 1 Valor:R$
        /// 100,00&lt;br&gt;".
        /// </summary>
        [NotColumn] public string InformacoesParcelas { get; set; }

        /// <summary>
        /// The installment total before retained tax, filled when the slip is printed.
        /// </summary>
        [NotColumn] public decimal ValorBrutoParcelas { get; set; }

        /// <summary>
        /// An unmapped flag, separate from the stored BoletoRenegociacaoAlternativa column.
        /// </summary>
        [NotColumn] public bool BoletoRenegociacao { get; set; }
        /// <summary>
        /// The SAP object type of the slip's document: its stored type without the sign, as the
        /// repository compares it (-13, the future-delivery invoice, is object 13).
        /// </summary>
        [NotColumn] public int TipoDoObjetoDoSap => Math.Abs(TipoDeDocumento);
        [NotColumn] public int EmpresaIdDocumento { get; set; }
        [NotColumn] public DateTime DataProtesto { get; set; }
        /// <summary>
        /// Together with MensagemErroRemessa, holds a remittance error in memory only; unlike
        /// ErroAoEnviarEmail, none of it is stored.
        /// </summary>
        [NotColumn] public bool ErroAoEnviarRemessa { get; set; }
        [NotColumn] public string MensagemErroRemessa { get; set; }
        [NotColumn] public string MotivoAlteracao { get; set; }
        /// <summary>
        /// Held only in memory; no stored column backs this enum, unlike the typed views at the
        /// end.
        /// </summary>
        [NotColumn] public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        [NotColumn] public string JsonEnviadoNaApi { get; set; }
        [NotColumn] public string JsonRetornoApi { get; set; }

        /// <summary>
        /// The number the company gives the slip at the bank is its control number.
        /// </summary>
        [NotColumn] public string SeuNumero => NumeroDeControle;

        /// <summary>
        /// The Pix transaction id as stored for the slip.
        /// </summary>
        [NotColumn] public string TxidPixDb => TxIdPix;

        /// <summary>
        /// Days past the due date as of today; zero or less while the slip is not yet overdue.
        /// </summary>
        [NotColumn] public int DiasDeAtraso => DateTime.Today.Subtract(DataVencimento.Date).Days;

        /// <summary>
        /// Recomputed on each read from ModalidadeEnum, so it follows any change to ModalidadeId at
        /// once.
        /// </summary>
        [NotColumn] public string ModalidadeNome => ModalidadeEnum.GetDescription();

        // Typed views over the stored integers; setting one writes the stored value.
        [NotColumn] public StatusDeBoletoEnum StatusEnum { get => (StatusDeBoletoEnum)Status; set => Status = (int)value; }
        /// <summary>
        /// Setting ModalidadeEnum writes ModalidadeId, which ModalidadeNome then reads back.
        /// </summary>
        [NotColumn] public ModalidadeDeBoletoEnum ModalidadeEnum { get => (ModalidadeDeBoletoEnum)ModalidadeId; set => ModalidadeId = (int)value; }
        /// <summary>
        /// Wraps BoletoGeradoPor in the same unchecked way.
        /// </summary>
        [NotColumn] public BoletoGeradoPorEnum GeradoPorEnum { get => (BoletoGeradoPorEnum)BoletoGeradoPor; set => BoletoGeradoPor = (int)value; }
        /// <summary>
        /// The casts are unchecked both ways, so an int with no named member round-trips unchanged.
        /// </summary>
        [NotColumn] public TipoCobrancaEnum TipoCobrancaEnum { get => (TipoCobrancaEnum)TipoCobranca; set => TipoCobranca = (int)value; }
        /// <summary>
        /// Casts the signed stored type, so a negative TipoDeDocumento yields a negative enum value
        /// here, while TipoDoObjetoDoSap reports the positive object type.
        /// </summary>
        [NotColumn] public TipoDeDocumentoDeBoletoEnum TipoDeDocumentoEnum { get => (TipoDeDocumentoDeBoletoEnum)TipoDeDocumento; set => TipoDeDocumento = (int)value; }
    }
}
