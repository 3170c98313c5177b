/*
 * Maps the payments module's settings with LinqToDB: most columns are plain switches, SMTP and
 * OAuth email settings, text templates and integer codes. The two unmapped properties hold no
 * state of their own: each read converts the stored column again and each write replaces it, so
 * both forms always agree. Nothing here checks ranges, so ports, day counts, attempt limits and
 * enum codes are kept exactly as stored.
 */
using LinqToDB.Mapping;
using MeldeVel.Dominio.Emails;
using System;
using System.Text;

namespace MeldeVel.Dominio.Pagamentos.Parametros
{
    /// <summary>
    /// General parameters of the payments module: a single row of IV_IB_Parametro. The columns carry
    /// the property names; EmailTipoEnvioEnum and EmailAuth2JsonTxt are typed views over
    /// EmailTipoEnvio and EmailAuth2Json and are not stored.
    /// </summary>
    [Table("IV_IB_Parametro")]
    public class Parametro
    {
        /// <summary>
        /// The database generates this key as an identity column.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }

        [Column] public bool PermitirAlterarDiretorioRemessa { get; set; }
        [Column] public bool FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento { get; set; }
        [Column] public bool DefinirItemDeFormulario { get; set; }
        [Column] public bool PermitirCnpjCpfTerceiro { get; set; }
        [Column] public bool LancamentoPrevisaoDataPagamento { get; set; }
        [Column] public bool PagamentoParcialDescontoPorInstrucao { get; set; }
        [Column] public bool EnviarConprovanteFornecedor { get; set; }
        [Column] public bool EnviarComprovanteContatosFornecedor { get; set; }
        [Column] public string ServidorSmtp { get; set; }
        [Column] public int PortaSmtp { get; set; }
        [Column] public string EnderecoEmail { get; set; }
        [Column] public bool HabilitarTls { get; set; }
        [Column] public string EmailUsuario { get; set; }
        [Column] public string EmailSenha { get; set; }
        [Column] public string EmailCco { get; set; }
        [Column] public string EmailTeste { get; set; }
        [Column] public bool NaoSugerirComoPadraoAgruparParcelas { get; set; }
        [Column] public bool FiltrarContratosPorProjetoProvisaoPagamento { get; set; }
        [Column] public bool SugerirDescontoPorInstrucao { get; set; }
        [Column] public bool UtilizarNomeDaFilial { get; set; }
        [Column] public bool NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras { get; set; }
        [Column] public bool ConsiderarDescontoCondicaoPagamento { get; set; }
        [Column] public bool NaoListaDocumentoComBloqueioPagmento { get; set; }
        [Column] public bool SugerirObservacaoDoumentoNaPrevisao { get; set; }
        [Column] public string EmailAssuntoCustomizadoTemplate { get; set; }
        [Column] public string EmailMensagemCustomizadaTemplate { get; set; }
        [Column] public bool NaoGerarPagamentoParaFornecedorComCredito { get; set; }
        [Column] public bool ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto { get; set; }
        [Column] public bool NaoPermitirAlterarMultasJuros { get; set; }
        [Column] public int TipoDeJurosPadrao { get; set; }
        [Column] public bool UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao { get; set; }
        [Column] public bool PermitirInformarContaPagamentoDocumento { get; set; }
        [Column] public bool PermitirInformarPagamentoTerceiroDocumento { get; set; }
        [Column] public bool PagarContratoPadraoFilial { get; set; }
        [Column] public bool PagarDataVencimentoParcela { get; set; }
        [Column] public bool DefinirContaProvisorioTransferenciaEntreConta { get; set; }
        [Column] public bool ExecutarValidacaoGeracaoPrevisaoPagamento { get; set; }
        [Column] public bool NaoUtilizarFuncionalidadeBoletosSap { get; set; }

        /// <summary>
        /// Holds a ConsiderarValorMoedaDocumentoEnum value.
        /// </summary>
        [Column] public int ConsiderarValorMoedaDocumento { get; set; }
        [Column] public bool SugerirHistoricoBaixaManual { get; set; }
        /// <summary>
        /// Template text is kept as given; this class does no placeholder substitution.
        /// </summary>
        [Column] public string TemplateBaixaManualObservacaoDiario { get; set; }

        /// <summary>
        /// Holds a TipoTransferenciaPadraoEnum value; 0 means none.
        /// </summary>
        [Column] public int MeioPagamentoPadraoTransferenciaEmLote { get; set; }
        [Column] public bool InstrucaoJurosEMultaPadrao { get; set; }

        /// <summary>
        /// Raw integer behind EmailTipoEnvioEnum; it keeps any integer, including one that matches
        /// no member.
        /// </summary>
        [Column] public int EmailTipoEnvio { get; set; }

        [NotColumn]
        public TipoEnvioEmailEnum EmailTipoEnvioEnum
        {
            // An enum cast does not check the value, so a stored 9 with no matching member reads
            // back as (TipoEnvioEmailEnum)9 rather than an error or a default.
            get => (TipoEnvioEmailEnum)EmailTipoEnvio;
            set => EmailTipoEnvio = (int)value;
        }

        [Column] public string EmailAuth2Comunicacao1 { get; set; }
        [Column] public string EmailAuth2Comunicacao2 { get; set; }
        [Column] public string EmailAuth2Comunicacao3 { get; set; }

        /// <summary>
        /// The OAuth 2.0 credentials file, stored as UTF-8 bytes.
        /// </summary>
        [Column] public byte[] EmailAuth2Json { get; set; }

        [NotColumn]
        public string EmailAuth2JsonTxt
        {
            // The bytes are decoded again on every read, and a null column gives null rather than
            // text.
            get => EmailAuth2Json is null ? null : Encoding.UTF8.GetString(EmailAuth2Json);
            // Null clears the stored bytes; any other text is encoded as UTF-8, so "{}" is stored
            // as two bytes.
            set => EmailAuth2Json = value is null ? null : Encoding.UTF8.GetBytes(value);
        }

        [Column] public string EmailAuth2AcessToken { get; set; }
        /// <summary>
        /// Nullable, so a row can hold a token with no expiry recorded; nothing here compares it
        /// with the current time.
        /// </summary>
        [Column] public DateTime? EmailAuth2ValidadeAcessToken { get; set; }
        [Column] public bool GerarPagamentoAutomatico { get; set; }
        /// <summary>
        /// Plain integer with no range check here, so zero and negative values are stored as given.
        /// </summary>
        [Column] public int DiasAntecedenciaGerarPagamento { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class counts attempts or enforces this limit.
        /// </summary>
        [Column] public int NumeroMaximoTentativasGerarPagamento { get; set; }
    }
}
