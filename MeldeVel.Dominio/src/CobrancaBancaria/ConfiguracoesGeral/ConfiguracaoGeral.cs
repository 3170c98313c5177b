/*
 * Maps the single settings row of IV_IB_Setting through LinqToDB. Named columns map to the name in
 * their attribute, and unnamed ones map to the property name itself, so renaming an unnamed
 * property changes the column it reads. The three enum views store their values through the
 * integers and are not columns.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    /// <summary>
    /// The add-on's general billing settings, one row: which options of slips, returns, printing,
    /// e-mail and renegotiation are on, and the default interest, discount and fine.
    /// </summary>
    [Table(Name = "IV_IB_Setting")]
    public class ConfiguracaoGeral
    {
        /// <summary>
        /// Identity key assigned by the database on insert.
        /// </summary>
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("UseTaxLogon")] public bool UsarTaxLogon { get; set; }
        /// <summary>
        /// Stored as an integer; ProjetoOrigemEnum reads and writes it as OrigemDoProjetoEnum.
        /// </summary>
        [Column("PrjCodeSource")] public int ProjetoOrigem { get; set; }
        [Column("GroupedBoeEnabled")] public bool PermiteAgruparBoleto { get; set; }
        [Column("ReasonOccEnabled")] public bool PermiteUsarMotivoNaConfiguracaoDeRetorno { get; set; }
        [Column("EnableAuditProcess")] public bool HabilitaAuditoriaFinanceira { get; set; }
        [Column("AllowSelectContractToBoe")] public bool PermiteSelecionarContratoNaGeracaoDeBoleto { get; set; }
        [Column("AllowConfigBpBoeGeneretedBy")] public bool PermiteConfigurarParceiroComBoletoGeradoPor { get; set; }
        [Column("AllowSelectModePortfolio")] public bool PermiteSelecionarModalidadeDaCarteiraNoRetorno { get; set; }
        [Column("EnableNoteReturnLock")] public bool HabilitaBloqueioDevolucaoDeNota { get; set; }
        [Column("UpdatePaymentFormByUser")] public bool AtualizaMeioDePagamentoPorUsuario { get; set; }
        [Column("ListDocumentsOnlyFromLoggedDatabase")] public bool ListarDocumentoSomenteDaBaseLogada { get; set; }
        /// <summary>
        /// This property carries no column name, so it maps to a column spelled exactly like the
        /// property, as do the other unnamed ones below.
        /// </summary>
        [Column] public bool GerarBoletoAgrupadoDeMultiplasFiliais { get; set; }
        /// <summary>
        /// The column name differs from the property name here, so renaming the property keeps the
        /// column only while the attribute still names it.
        /// </summary>
        [Column("GeneratePDFOnCreateDocument")] public bool GerarPdfAoGerarBoleto { get; set; }
        [Column] public bool UsarProcessadorAlternativoImpressaoBoleto { get; set; }
        [Column] public bool ExportarBoletosAgrupadosPorDocumento { get; set; }
        [Column] public bool ConsiderarFormaPagamentoDaParcela { get; set; }
        [Column] public bool UsarEnderecoEDadosFiscaisDoDocumento { get; set; }
        [Column] public bool ListarTituloEContratosSomenteDaBaseLogada { get; set; }
        [Column] public bool HabilitarCustomizacaoParceiroImprimirBoleto { get; set; }
        [Column] public bool GravarValorDoDescontoCondicionalNoBoleto { get; set; }
        [Column] public bool DesconsiderarBoletosInconsistentesRemessa { get; set; }
        [Column] public bool UtilizarTemplatesEmailCustomizado { get; set; }
        [Column] public bool SelecionarDiretorioNaExportacaoBoleto { get; set; }
        [Column] public bool ImprimirLoteBoletosAgrupado { get; set; }
        [Column] public bool PermitirAlterarBoletoParaAguardandoCancelamento { get; set; }
        /// <summary>
        /// The default interest, discount and fine are held as decimals; this class does not apply
        /// them to anything itself.
        /// </summary>
        [Column] public decimal JurosPercentual { get; set; }
        [Column] public decimal DescontoPercentual { get; set; }
        [Column] public decimal MultaPercentual { get; set; }
        /// <summary>
        /// ObservacaoDoDiario is the only text setting in the row; every other setting is a flag, a
        /// number or an integer code.
        /// </summary>
        [Column] public string ObservacaoDoDiario { get; set; }
        [Column] public bool PermitirEditarDescontoJurosMulta { get; set; }
        [Column] public bool NaoPermitirBaixarParcelaBoletoAberto { get; set; }
        [Column] public bool UsarConsolidadorDocumentoComoPagadorBoleto { get; set; }
        [Column] public bool NaoExigirDataNaRemessaAlteracaoVencimento { get; set; }
        [Column] public bool AtualizarValorJurosDataLancamento { get; set; }
        [Column] public bool GerarBoletoAgrupadoNumeroDaFatura { get; set; }
        [Column] public bool DefinirDadosPagadorDoBoletoNoEnderecoPn { get; set; }
        [Column] public bool ProcessoAlternativoContabilizacaoRenegociacao { get; set; }
        /// <summary>
        /// DataAgrupamento and TipoDeDataDocumento are read through DataAgrupamentoEnum and
        /// TipoDeDataDocumentoEnum further down.
        /// </summary>
        [Column] public int DataAgrupamento { get; set; }
        [Column] public int TipoDeDataDocumento { get; set; }
        [Column] public bool HabilitaJurosGlobalNaRenegociacao { get; set; }

        // Typed views over the stored integers; setting one writes the stored value.
        [NotColumn] public OrigemDoProjetoEnum ProjetoOrigemEnum { get => (OrigemDoProjetoEnum)ProjetoOrigem; set => ProjetoOrigem = (int)value; }
        /// <summary>
        /// The casts carry no range check: a stored number with no enum member comes back unnamed,
        /// and writing the view changes the stored integer that LinqToDB saves.
        /// </summary>
        [NotColumn] public DataDoAgrupamentoEnum DataAgrupamentoEnum { get => (DataDoAgrupamentoEnum)DataAgrupamento; set => DataAgrupamento = (int)value; }
        [NotColumn] public TipoDeDataDocumentoEnum TipoDeDataDocumentoEnum { get => (TipoDeDataDocumentoEnum)TipoDeDataDocumento; set => TipoDeDataDocumento = (int)value; }
    }
}
