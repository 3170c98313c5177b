/*
 * Brings the CompanyLocal table to one column set whether or not it already exists, as a
 * FluentMigrator migration. Up checks the live schema first. If the table exists, only the later
 * columns are added one at a time through the CriarCampoSeNaoExiste helper. If it is missing, the
 * table is built in one Create.Table chain, and its two binary columns are then added in
 * per-database Alter steps. The table name is computed once per instance in a field that Up and
 * Down share. The later columns are listed in both branches, so a column added to one branch must
 * also be added to the other.
 */
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator runs migrations in ascending order of this version number and records the number
/// after Up succeeds, so a database that already holds it skips this class. The text is only a
/// description.
/// </summary>
[FluentMigrator.Migration(20260115152001, "Criação da tabela IV_IB_CompanyLocal")]
public class _20260115152001_Criacao_da_Tabela_CompanyLocal : FluentMigrator.Migration
{
    /// <summary>
    /// Up registers expressions that FluentMigrator runs after it returns. The Exists check below
    /// queries the database right away, so the branch is chosen once, from the schema as it stands
    /// at the start of the run.
    /// </summary>
    public override void Up()
    {
        // Existing table: only the 50 columns shared with the tail of the create chain and the two
        // binary columns are handled here. The 47 columns from Id through
        // OrganizeDirectoryByContract are taken as already present and are not checked.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // The helper's result is used with ?., so the type, length and Nullable calls run only
            // when it returns a column builder; on a null result the line does nothing. Every
            // column added here is nullable, so rows already in the table need no default value.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailCustomize")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailCustomizeQuery")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviaEmailCopiaClienteSemEmail")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarNfeTerceiro")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "SoftwareTerceiroNfe")?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnvioPdfProtegidoPorSenha")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "AssuntoEmailNotaCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAssuntoNotaCustom")?.AsString(200).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "MensagemEmailNotaCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailMensagemNotaCustom")?.AsString(2000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "AssuntoEmailPixCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAssuntoPixCustom")?.AsString(200).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "MensagemEmailPixCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailMensagemPixCustom")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiaBuscaDocumento")?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoImprimirBoletosRenegociacao")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ImprimirBoletoEmCarne")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "AssuntoEmailLinkCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAssuntoLinkCustom")?.AsString(200).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "MensagemEmailLinkCustom")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailMensagemLinkCustom")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DanfeNFSeViaLink")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoEnviaCopiaOculta")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarMensagemCelularPrincipal")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarMensagemContatosCliente")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarListaCustomizadaTelefone")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TelefoneQueryCustomizada")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TokenApiWhatsApp")?.AsString(40).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveSecretaApiWhatsApp")?.AsString(70).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroApiWhatsApp")?.AsString(25).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateMensagemBoletoWhatsApp")?.AsString(200).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoAmbienteApiWhatsApp")?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarMensagemWatsApp")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateMensagemNotaWhatsApp")?.AsString(200).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "TelefoneTesteWhatsApp")?.AsString(70).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "AcessoTokenApiWhatsApp")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataExpiracaoToken")?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ExportarXml")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "UtilizarApiCloudFiori")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriUrl")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriTenant")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriToken")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriSecret")?.AsString(1000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "CloudFioriId")?.AsString(100).Nullable();
            // The same column name is passed twice, with a different database constant as the
            // third argument: BLOB for the Hana target and varbinary(MAX) for SQL Server. AsCustom
            // is used because each engine names its binary type differently.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriTokenAcesso", ConstantesDoBancoDados.HanaForMigration)?.AsCustom("BLOB").Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiCloudFioriTokenAcesso", ConstantesDoBancoDados.SqlServerForMigration)?.AsCustom("varbinary(MAX)").Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "XmlEDanfeComSenha")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailTipoEnvio")?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAuth2Comunicacao1")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAuth2Comunicacao2")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAuth2Comunicacao3")?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarWhatsAppServico")?.AsBoolean().Nullable();
            // Same per-database pair as ApiCloudFioriTokenAcesso: one column name, BLOB on Hana
            // and varbinary(MAX) on SQL Server.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAuth2Json", ConstantesDoBancoDados.HanaForMigration)?.AsCustom("BLOB").Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailAuth2Json", ConstantesDoBancoDados.SqlServerForMigration)?.AsCustom("varbinary(MAX)").Nullable();
        }
        else
        {
            // New table: one chain defines the 97 columns that both database targets share. Id is
            // the only non-nullable column and the primary key. Its constraint name is built from
            // the computed table name as PK_ plus the name plus _Id. No Identity call is made, so
            // inserts must supply Id. The columns after OrganizeDirectoryByContract repeat the
            // existing-table branch above, in the same order, names and types.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").NotNullable()
                .WithColumn("CompanyDb").AsString(128).Nullable()
                .WithColumn("CompanyName").AsString(200).Nullable()
                .WithColumn("BPLId").AsInt32().Nullable()
                .WithColumn("UserName").AsString(20).Nullable()
                .WithColumn("Password").AsString(20).Nullable()
                .WithColumn("EmailAutomatic").AsBoolean().Nullable()
                .WithColumn("EmailToPartner").AsBoolean().Nullable()
                .WithColumn("EmailToContact").AsBoolean().Nullable()
                .WithColumn("EmailSmtpAddress").AsString(300).Nullable()
                .WithColumn("EmailSmtpPort").AsInt32().Nullable()
                .WithColumn("EmailAddress").AsString(300).Nullable()
                .WithColumn("EmailEnableTls").AsBoolean().Nullable()
                .WithColumn("EmailUser").AsString(200).Nullable()
                .WithColumn("EmailPassword").AsString(200).Nullable()
                .WithColumn("EmailCco").AsString(200).Nullable()
                .WithColumn("EmailTestAddress").AsString(300).Nullable()
                .WithColumn("MessageCustom").AsString(2000).Nullable()
                .WithColumn("IsMessageCustom").AsBoolean().Nullable()
                .WithColumn("SubjectCustom").AsString(200).Nullable()
                .WithColumn("IsSubjectCustom").AsBoolean().Nullable()
                .WithColumn("DateDocOrBoeStart").AsDateTime().Nullable()
                .WithColumn("SendBoeInEmail").AsBoolean().Nullable()
                .WithColumn("SendXmlInEmail").AsBoolean().Nullable()
                .WithColumn("SendDANFEInEmail").AsBoolean().Nullable()
                .WithColumn("PathDanfe").AsString(200).Nullable()
                .WithColumn("PathXml").AsString(200).Nullable()
                .WithColumn("PrinterAddress").AsString(200).Nullable()
                .WithColumn("CanRunServiceIntegration").AsBoolean().Nullable()
                .WithColumn("PrintBoeAutomatic").AsBoolean().Nullable()
                .WithColumn("PrintDanfeAutomatic").AsBoolean().Nullable()
                .WithColumn("PathToSaveBoe").AsString(200).Nullable()
                .WithColumn("SaveBoeInPath").AsBoolean().Nullable()
                .WithColumn("UseTaxNfe").AsBoolean().Nullable()
                .WithColumn("UseTaxNfse").AsBoolean().Nullable()
                .WithColumn("GenerateBoeForAutorizedNote").AsBoolean().Nullable()
                .WithColumn("PayMethodCod").AsString(15).Nullable()
                .WithColumn("AttemptToGenerateBoe").AsInt32().Nullable()
                .WithColumn("PathDanfeNfse").AsString(300).Nullable()
                .WithColumn("PathXmlNfse").AsString(300).Nullable()
                .WithColumn("PathNfModel21").AsString(300).Nullable()
                .WithColumn("PathNfModel22").AsString(300).Nullable()
                .WithColumn("DoNotSendAttachment").AsBoolean().Nullable()
                .WithColumn("EmailToProject").AsBoolean().Nullable()
                .WithColumn("BoeFileName").AsString(100).Nullable()
                .WithColumn("OrganizeDirectorysByDate").AsBoolean().Nullable()
                .WithColumn("OrganizeDirectoryByContract").AsBoolean().Nullable()
                .WithColumn("EmailCustomize").AsBoolean().Nullable()
                .WithColumn("EmailCustomizeQuery").AsString(1000).Nullable()
                .WithColumn("EnviaEmailCopiaClienteSemEmail").AsBoolean().Nullable()
                .WithColumn("UsarNfeTerceiro").AsBoolean().Nullable()
                .WithColumn("SoftwareTerceiroNfe").AsInt32().Nullable()
                .WithColumn("EnvioPdfProtegidoPorSenha").AsBoolean().Nullable()
                .WithColumn("AssuntoEmailNotaCustom").AsBoolean().Nullable()
                .WithColumn("EmailAssuntoNotaCustom").AsString(200).Nullable()
                .WithColumn("MensagemEmailNotaCustom").AsBoolean().Nullable()
                .WithColumn("EmailMensagemNotaCustom").AsString(2000).Nullable()
                .WithColumn("AssuntoEmailPixCustom").AsBoolean().Nullable()
                .WithColumn("EmailAssuntoPixCustom").AsString(200).Nullable()
                .WithColumn("MensagemEmailPixCustom").AsBoolean().Nullable()
                .WithColumn("EmailMensagemPixCustom").AsString(4000).Nullable()
                .WithColumn("DiaBuscaDocumento").AsInt32().Nullable()
                .WithColumn("NaoImprimirBoletosRenegociacao").AsBoolean().Nullable()
                .WithColumn("ImprimirBoletoEmCarne").AsBoolean().Nullable()
                .WithColumn("AssuntoEmailLinkCustom").AsBoolean().Nullable()
                .WithColumn("EmailAssuntoLinkCustom").AsString(200).Nullable()
                .WithColumn("MensagemEmailLinkCustom").AsBoolean().Nullable()
                .WithColumn("EmailMensagemLinkCustom").AsString(4000).Nullable()
                .WithColumn("DanfeNFSeViaLink").AsBoolean().Nullable()
                .WithColumn("NaoEnviaCopiaOculta").AsBoolean().Nullable()
                .WithColumn("EnviarMensagemCelularPrincipal").AsBoolean().Nullable()
                .WithColumn("EnviarMensagemContatosCliente").AsBoolean().Nullable()
                .WithColumn("EnviarListaCustomizadaTelefone").AsBoolean().Nullable()
                .WithColumn("TelefoneQueryCustomizada").AsString(1000).Nullable()
                .WithColumn("TokenApiWhatsApp").AsString(40).Nullable()
                .WithColumn("ChaveSecretaApiWhatsApp").AsString(70).Nullable()
                .WithColumn("NumeroApiWhatsApp").AsString(25).Nullable()
                .WithColumn("TemplateMensagemBoletoWhatsApp").AsString(200).Nullable()
                .WithColumn("TipoAmbienteApiWhatsApp").AsInt32().Nullable()
                .WithColumn("EnviarMensagemWatsApp").AsBoolean().Nullable()
                .WithColumn("TemplateMensagemNotaWhatsApp").AsString(200).Nullable()
                .WithColumn("TelefoneTesteWhatsApp").AsString(70).Nullable()
                .WithColumn("AcessoTokenApiWhatsApp").AsString(4000).Nullable()
                .WithColumn("DataExpiracaoToken").AsDateTime().Nullable()
                .WithColumn("ExportarXml").AsBoolean().Nullable()
                .WithColumn("UtilizarApiCloudFiori").AsBoolean().Nullable()
                .WithColumn("ApiCloudFioriUrl").AsString(1000).Nullable()
                .WithColumn("ApiCloudFioriTenant").AsString(1000).Nullable()
                .WithColumn("ApiCloudFioriToken").AsString(1000).Nullable()
                .WithColumn("ApiCloudFioriSecret").AsString(1000).Nullable()
                .WithColumn("CloudFioriId").AsString(100).Nullable()
                .WithColumn("XmlEDanfeComSenha").AsBoolean().Nullable()
                .WithColumn("EmailTipoEnvio").AsInt32().Nullable()
                .WithColumn("EmailAuth2Comunicacao1").AsString(4000).Nullable()
                .WithColumn("EmailAuth2Comunicacao2").AsString(4000).Nullable()
                .WithColumn("EmailAuth2Comunicacao3").AsString(4000).Nullable()
                .WithColumn("EnviarWhatsAppServico").AsBoolean().Nullable();

            // The binary columns stay out of the Create.Table chain because their type differs per
            // engine. IfDatabase limits each Alter to one database, and FluentMigrator runs these
            // after the Create expression registered before them, so the table already exists when
            // they run.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Alter.Table(_nomeDaTabela).AddColumn("ApiCloudFioriTokenAcesso").AsCustom("BLOB").Nullable();
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Alter.Table(_nomeDaTabela).AddColumn("ApiCloudFioriTokenAcesso").AsCustom("varbinary(MAX)").Nullable();
            // On a database that matches neither constant, none of these four Alter steps runs,
            // and the new table ends up with only the 97 shared columns.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Alter.Table(_nomeDaTabela).AddColumn("EmailAuth2Json").AsCustom("BLOB").Nullable();
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Alter.Table(_nomeDaTabela).AddColumn("EmailAuth2Json").AsCustom("varbinary(MAX)").Nullable();
        }
    }

    /// <summary>
    /// Down removes the table as a whole, with every column and row, whichever branch Up took. This
    /// includes the 47 earlier columns that the existing-table branch never touched.
    /// </summary>
    public override void Down()
    {
        // No delete is issued when the table is already absent, so running Down against a database
        // without the table registers nothing.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }

    /// <summary>
    /// Instance field initializers run at construction, before Up or Down is called, so both
    /// methods see the same computed name even though the field is declared last. The final name
    /// comes from PrefixoDeTabela applied to "CompanyLocal", so any rename or prefix change there
    /// moves the table, the primary key name and all column operations together.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CompanyLocal");
}
