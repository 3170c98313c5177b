/*
 * Maps one row of the IV_IB_CompanyLocal table, through LinqToDB attributes, onto a settings
 * object for a company and branch. It covers e-mail sending and its server, custom subjects and
 * messages by kind of document, folders and file-name patterns, automatic printing,
 * messaging-service credentials and stored tokens. Most properties are plain columns. Those marked
 * NotColumn are either lists filled elsewhere or computed views that read and write a backing
 * column, so setting a view changes what is saved. The class holds data only and checks no value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Emails;
using MeldeVel.Infra.Conciliacao;


namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// Per-company settings for e-mail, messaging, document paths, printing and certificates,
    /// mapped to a single table row.
    /// </summary>
    [Table(Name = "IV_IB_CompanyLocal")]
    public class EmpresaLocal : IEmpresaLocal, IEmpresa
    {
        /// <summary>
        /// The unmapped collections start empty, so code that reads them never finds null when they
        /// are not loaded.
        /// </summary>
        public EmpresaLocal()
        {
            EmailsPorProjeto = new List<EmpresaEmailPorProjeto>();
            Certificados = new List<Certificado>();
        }

        /// <summary>
        /// The key is not an identity column, so the code must supply it.
        /// </summary>
        [Column("Id", IsPrimaryKey = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// Codigo, BancoDeDados and CodigoDaFilial also appear on EmpresaLocalLogada, and both
        /// classes implement IEmpresa, so either can be passed where only those three members are
        /// needed.
        /// </summary>
        [Column("CompanyDb")]
        public string BancoDeDados { get; set; }
        [Column("BPLId")]
        public int CodigoDaFilial { get; set; }
        [Column("CompanyName")]
        public string NomeDaEmpresa { get; set; }
        /// <summary>
        /// Property names differ from the column names in the attributes, so raw SQL or column
        /// lists must use names such as EmailAutomatic, not EnviarEmail.
        /// </summary>
        [Column("EmailAutomatic")]
        public bool EnviarEmail { get; set; }
        [Column("EmailToPartner")]
        public bool EnviarEmailParceiro { get; set; }
        [Column("EmailToContact")]
        public bool EnviarEmailContato { get; set; }
        [Column("EmailSmtpAddress")]
        public string EmailSmtp { get; set; }
        /// <summary>
        /// A new object has port 0 until it is set or loaded. No default port is applied here.
        /// </summary>
        [Column("EmailSmtpPort")]
        public int EmailPorta { get; set; }
        [Column("EmailAddress")]
        public string Email { get; set; }
        [Column("EmailEnableTls")]
        public bool EmailHabilitaTls { get; set; }
        [Column("EmailUser")]
        public string EmailUsuario { get; set; }
        [Column("EmailPassword")]
        public string EmailSenha { get; set; }
        [Column("EmailCco")]
        public string EmailCc { get; set; }
        [Column("EmailTestAddress")]
        public string EmailTeste { get; set; }
        /// <summary>
        /// Each Customiza flag is paired with a text column. The two are stored independently, and
        /// nothing here requires the text to be present when the flag is on.
        /// </summary>
        [Column("IsMessageCustom")]
        public bool EmailCustomizaMensagem { get; set; }
        [Column("MessageCustom")]
        public string EmailMensagemCustomizada { get; set; }
        [Column("IsSubjectCustom")]
        public bool EmailCustomizaAssunto { get; set; }
        [Column("SubjectCustom")]
        public string EmailAssuntoCustomizado { get; set; }
        [Column("SendBoeInEmail")]
        public bool EnviarBoleto { get; set; }
        [Column("SendXmlInEmail")]
        public bool EnviarXml { get; set; }
        [Column("SendDANFEInEmail")]
        public bool EnviarDanfe { get; set; }
        /// <summary>
        /// Directory paths are stored exactly as given. This class does not check that they exist
        /// and does not normalise them.
        /// </summary>
        [Column("PathDanfe")]
        public string DiretorioDanfe { get; set; }
        [Column("PathXml")]
        public string DiretorioXml { get; set; }
        [Column("PrinterAddress")]
        public string Impressora { get; set; }
        [Column("CanRunServiceIntegration")]
        public bool ServicoHabilitado { get; set; }
        [Column("PrintBoeAutomatic")]
        public bool ImpressaoBoleto { get; set; }
        [Column("PrintDanfeAutomatic")]
        public bool ImpressaoDeDanfe { get; set; }
        [Column("PathToSaveBoe")]
        public string DiretorioParaBoleto { get; set; }
        [Column("SaveBoeInPath")]
        public bool SalvarBoleto { get; set; }
        [Column("UseTaxNfe")]
        public bool UsaTaxNfe { get; set; }
        [Column("UseTaxNfse")]
        public bool UsaTaxNfse { get; set; }
        [Column("GenerateBoeForAutorizedNote")]
        public bool GerarBoletoAposAutorizacaoNf { get; set; }
        [Column("PayMethodCod")]
        public string FormaDePagamento { get; set; }
        [Column("AttemptToGenerateBoe")]
        public int TentativaGeracaoBoleto { get; set; }
        [Column("PathDanfeNfse")]
        public string DiretorioDanfeNfse { get; set; }
        [Column("PathXmlNfse")]
        public string DiretorioXmlNfse { get; set; }
        [Column("PathNfModel21")]
        public string DiretorioNfModel21 { get; set; }
        [Column("PathNfModel22")]
        public string DiretorioNfModel22 { get; set; }
        [Column("DoNotSendAttachment")]
        public bool EmailNaoEnviarDocumentoEmAnexo { get; set; }
        [Column("EmailToProject")]
        public bool EnviarEmailProjeto { get; set; }
        [Column("BoeFileName")]
        public string NomeDoPdfDoBoleto { get; set; }
        /// <summary>
        /// One flag governs four pattern strings, one each for the NF-e XML, NF-e DANFE, NFS-e XML
        /// and NFS-e DANFE. The patterns are kept as text and are not parsed here.
        /// </summary>
        [Column("UsarPadraoDeNome")]
        public bool UsarPadraoDeNome { get; set; }
        [Column("PadraoDeNomeXmlNfe")]
        public string PadraoDeNomeXmlNfe { get; set; }
        [Column("PadraoDeNomeDanfeNfe")]
        public string PadraoDeNomeDanfeNfe { get; set; }
        [Column("PadraoDeNomeXmlNfse")]
        public string PadraoDeNomeXmlNfse { get; set; }
        [Column("PadraoDeNomeDanfeNfse")]
        public string PadraoDeNomeDanfeNfse { get; set; }
        [Column("OrganizeDirectorysByDate")]
        public bool OrganizarDiretorioPorData { get; set; }
        [Column("OrganizeDirectoryByContract")]
        public bool OrganizarDiretorioPorContrato { get; set; }
        [Column("EmailCustomize")]
        public bool EmailCustomizarQuery { get; set; }
        [Column("EmailCustomizeQuery")]
        public string EmailQueryCustomizada { get; set; }
        /// <summary>
        /// This list is not stored in this table. It must be loaded and saved separately.
        /// </summary>
        [NotColumn]
        public List<EmpresaEmailPorProjeto> EmailsPorProjeto { get; set; }
        [Column("EnviaEmailCopiaClienteSemEmail")]
        public bool EnviaEmailCopiaClienteSemEmail { get; set; }
        /// <summary>
        /// This flag and SoftwareTerceiroNfe are separate columns. Nothing here requires a software
        /// value to be chosen when the flag is on.
        /// </summary>
        [Column("UsarNfeTerceiro")]
        public bool UsarNfeTerceiro { get; set; }
        /// <summary>
        /// The stored integer behind SoftwareTerceiroNfeEnum. A new object holds 0, which reads
        /// back as the enum member with value 0, or as an unnamed value if no member has it.
        /// </summary>
        [Column("SoftwareTerceiroNfe")]
        public int SoftwareTerceiroNfe { get; set; }
        /// <summary>
        /// Typed view over the stored integer. An integer with no matching member still casts
        /// without error.
        /// </summary>
        [NotColumn]
        public TipoSoftwareTerceiroNfeEnum SoftwareTerceiroNfeEnum
        {
            get => (TipoSoftwareTerceiroNfeEnum)SoftwareTerceiroNfe;
            // Setting the enum writes straight into SoftwareTerceiroNfe, so the next save stores
            // the new integer.
            set => SoftwareTerceiroNfe = (int)value;
        }
        /// <summary>
        /// This list is not mapped to a column, so it is filled by separate code.
        /// </summary>
        [NotColumn]
        public List<Certificado> Certificados { get; set; }

        /// <summary>
        /// From here on, bare Column attributes take the column name from the property name, so
        /// renaming one of these properties changes the column it maps to.
        /// </summary>
        [Column]
        public bool EnvioPdfProtegidoPorSenha { get; set; }

        /// <summary>
        /// Four groups follow, for notes, Pix, links and other receivables. Each has a subject flag
        /// with text and a message flag with text, stored apart from the general
        /// EmailCustomizaAssunto and EmailCustomizaMensagem pairs.
        /// </summary>
        [Column]
        public bool AssuntoEmailNotaCustom { get; set; }
        [Column]
        public string EmailAssuntoNotaCustom { get; set; }
        [Column]
        public bool MensagemEmailNotaCustom { get; set; }
        [Column]
        public string EmailMensagemNotaCustom { get; set; }
        [Column]
        public bool AssuntoEmailPixCustom { get; set; }
        [Column]
        public string EmailAssuntoPixCustom { get; set; }
        [Column]
        public bool MensagemEmailPixCustom { get; set; }
        [Column]
        public string EmailMensagemPixCustom { get; set; }
        [Column]
        public bool AssuntoEmailLinkCustom { get; set; }
        [Column]
        public string EmailAssuntoLinkCustom { get; set; }
        [Column]
        public bool MensagemEmailLinkCustom { get; set; }
        [Column]
        public string EmailMensagemLinkCustom { get; set; }
        [Column]
        public bool AssuntoEmailOutrosRecebiveisCustom { get; set; }
        [Column]
        public string EmailAssuntoOutrosRecebiveisCustom { get; set; }
        [Column]
        public bool MensagemEmailOutrosRecebiveisCustom { get; set; }
        [Column]
        public string EmailMensagemOutrosRecebiveisCustom { get; set; }
        [Column]
        public int DiaBuscaDocumento { get; set; }
        [Column]
        public bool NaoImprimirBoletosRenegociacao { get; set; }
        [Column]
        public bool ImprimirBoletoEmCarne { get; set; }
        [Column]
        public bool DanfeNFSeViaLink { get; set; }
        [Column]
        public bool NaoEnviaCopiaOculta { get; set; }
        [Column]
        public bool EnviarMensagemCelularPrincipal { get; set; }
        [Column]
        public bool EnviarMensagemContatosCliente { get; set; }
        [Column]
        public bool EnviarListaCustomizadaTelefone { get; set; }
        [Column]
        public string TelefoneQueryCustomizada { get; set; }
        [Column]
        public string TokenApiWhatsApp { get; set; }
        [Column]
        public string ChaveSecretaApiWhatsApp { get; set; }
        [Column]
        public string NumeroApiWhatsApp { get; set; }
        [Column]
        public string TemplateMensagemBoletoWhatsApp { get; set; }
        /// <summary>
        /// Unlike SoftwareTerceiroNfe and EmailTipoEnvio, this integer has no typed view in this
        /// class.
        /// </summary>
        [Column]
        public int TipoAmbienteApiWhatsApp { get; set; }
        [Column]
        public bool EnviarMensagemWatsApp { get; set; }
        [Column]
        public string TemplateMensagemNotaWhatsApp { get; set; }
        [Column]
        public string TelefoneTesteWhatsApp { get; set; }
        /// <summary>
        /// Kept beside DataExpiracaoToken. No code here compares the expiry with the clock, so
        /// whoever uses the token decides whether it is still valid.
        /// </summary>
        [Column]
        public string AcessoTokenApiWhatsApp { get; set; }
        /// <summary>
        /// Nullable, so a row that has no expiry yet reads as null rather than DateTime.MinValue.
        /// </summary>
        [Column]
        public DateTime? DataExpiracaoToken { get; set; }
        [Column]
        public bool ExportarXml { get; set; }
        [Column]
        public bool XmlEDanfeComSenha { get; set; }
        /// <summary>
        /// Read and written through EmailTipoEnvioEnum. A new object holds 0, which maps to the
        /// enum member with value 0, if there is one.
        /// </summary>
        [Column]
        public int EmailTipoEnvio { get; set; }

        /// <summary>
        /// Typed view over EmailTipoEnvio. Setting it writes the integer that is stored.
        /// </summary>
        [NotColumn]
        public TipoEnvioEmailEnum EmailTipoEnvioEnum
        {
            get => (TipoEnvioEmailEnum)EmailTipoEnvio;
            set => EmailTipoEnvio = (int)value;
        }

        [Column]
        public string EmailAuth2Comunicacao1 { get; set; }
        [Column]
        public string EmailAuth2Comunicacao2 { get; set; }
        [Column]
        public string EmailAuth2Comunicacao3 { get; set; }
        [Column]
        public byte[] EmailAuth2Json { get; set;}

        /// <summary>
        /// Text view over the stored bytes, in UTF-8. Reading a null column gives an empty string.
        /// Setting a blank or whitespace value stores null instead of empty bytes.
        /// </summary>
        [NotColumn]
        public string EmailAuth2JsonTxt 
        { 
            // Example: after setting the text to three spaces, the setter stores null, and this
            // getter then returns an empty string, so blank input does not round-trip.
            get => Encoding.UTF8.GetString(EmailAuth2Json ?? new byte[0]); 
            // A non-blank value is encoded as given, without trimming, so text with leading or
            // trailing spaces reads back with those spaces.
            set => EmailAuth2Json = string.IsNullOrWhiteSpace(value) ? null : Encoding.UTF8.GetBytes(value);
        }

        [Column]
        public string EmailAuth2AcessToken { get; set; }
        /// <summary>
        /// Nullable like DataExpiracaoToken. The token and its validity are stored side by side,
        /// and neither is checked against the other here.
        /// </summary>
        [Column]
        public DateTime? EmailAuth2ValidadeAcessToken { get; set; }

        /// <summary>
        /// A separate column from EnviarMensagemWatsApp. This class does not tie the two flags
        /// together.
        /// </summary>
        [Column]
        public bool EnviarWhatsAppServico { get; set; }
    }
}
