/*
 * Defines a FluentMigrator schema migration that makes sure a table named "Doc" exists with a
 * fixed set of document, provider, recipient and tax-value columns. Up takes one of two paths
 * depending on whether the table is already there. If it exists, each column is passed through the
 * project helper CriarCampoSeNaoExiste. If not, the whole table is created in one fluent
 * Create.Table chain. Both paths list the same columns in the same order with the same types and
 * lengths, so any column change has to be made in both places. Down drops the table if it is
 * present.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator orders migrations by this numeric version and records applied versions in its
/// version table, so Up normally runs at most once per database. Changing the number makes the
/// runner treat this as a new, unapplied migration.
/// </summary>
[Migration(20260115153501, "Criação da tabela Doc")]
public class _20260115153501_Criacao_da_Tabela_Doc : Migration
{
    /// <summary>
    /// Single source for the table name, also used to build the primary key name "PK_Doc_BatchId".
    /// Both branches and Down read it, so renaming the table here renames it everywhere in this
    /// class.
    /// </summary>
    readonly string _nomeDaTabela = "Doc";

    /// <summary>
    /// The existence check picks the path. A missing table gets a full create. An existing table is
    /// brought up to this column set one column at a time, so databases that already had some form
    /// of the table can still take this migration.
    /// </summary>
    public override void Up()
    {
        // The existence check runs against the live schema when the migration executes. Which
        // branch runs therefore depends on the target database, not on anything recorded in the
        // migration history.
        if (Schema.Table(_nomeDaTabela).Exists()) // Atualizar a tabela caso já tenha sido criada
        {
            // Every line in this branch uses the null-conditional operator. When
            // CriarCampoSeNaoExiste returns null for a column, the type, key and nullability calls
            // after it are skipped and nothing is configured for that column. The key name matches
            // the one in the create branch, so both paths give the same constraint name.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BatchId")?.AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_BatchId").NotNullable();
            // Apart from BatchId, every column in both branches is Nullable. This lets rows omit
            // any of these fields, and lets columns be added to a table that already holds rows
            // without supplying values.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BatchIdUpdated")?.AsInt64().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "EntityId")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocType")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocEntry")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CreateDate")?.AsDateTime().Nullable();
            // String lengths are fixed here and in the create branch, for example 200 for this
            // column and 2000 for Discriminacao. Widening one means changing both places and
            // adding a separate migration for databases where this one has already run.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "KeyNfe")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "StatusId")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsManual")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "SerialNfSe")?.AsString(30).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsCancel")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CancelId")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsText")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TypeOperation")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IbgeCodeOperation")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NumRPS")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BatchGroupedId")?.AsInt64().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BatchIdSub")?.AsInt64().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NumTransmiting")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsSubstituicao")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DeliveryAddress")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DataDeEmissao")?.AsDateTime().Nullable();
            // A length of 14 holds a CNPJ as its 14 digits only. The punctuated form with dots,
            // slash and dash is 18 characters and would not fit.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CnpjPrestador")?.AsString(14).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "InscricaoMunicipalPrestador")?.AsString(20).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "RazaoSocialPrestador")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "EnderecoPrestador")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "MunicipioPrestador")?.AsString(60).Nullable();
            // Two characters fit a Brazilian state abbreviation. The same width is used for
            // UfTomador.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "UfPrestador")?.AsString(2).Nullable();
            // IBGE municipality codes are seven-digit numbers, so they fit in Int32.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IbgePrestador")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CepPrestador")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TelefonePrestador")?.AsString(20).Nullable();
            // Fourteen characters hold either an 11-digit CPF or a 14-digit CNPJ, both
            // unformatted. That is why one column can serve both kinds of identifier.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CpfCnpjTomador")?.AsString(14).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "InscricaoMunicipalTomador")?.AsString(20).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "RazaoSocialTomador")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "LogradouroTomador")?.AsString(60).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NumeroEnderecoTomador")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BairroTomador")?.AsString(60).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CidadeTomador")?.AsString(60).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "UfTomador")?.AsString(2).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IbgeTomador")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CepTomador")?.AsString(10).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "TelefoneTomador")?.AsString(20).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "EmailTomador")?.AsString(100).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ItemListaServico")?.AsString(20).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Discriminacao")?.AsString(2000).Nullable();
            // AsDecimal with no arguments leaves precision and scale to FluentMigrator's default
            // for the database provider. Every monetary and quantity column in both branches is
            // declared this way.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorPis")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorCofins")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorIr")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorInss")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorCsll")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorDeducoes")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorDescontoIncondicionado")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorDescontoCondicionado")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorOutrasRetencoes")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorServico")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorLiquido")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorAliquotaIss")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValorIss")?.AsDecimal().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IssRetido")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "QtdServicos")?.AsDecimal().Nullable();
        }
        else // Criar a tabela com as colunas enumeradas abaixo
        {
            // BatchId is the only non-nullable column and the primary key, with an explicit
            // constraint name. The create branch therefore produces the same key as the
            // existing-table branch would. The chain is built here and executed by the runner
            // after Up returns.
            Create.Table(_nomeDaTabela)
                .WithColumn("BatchId").AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_BatchId").NotNullable()
                .WithColumn("BatchIdUpdated").AsInt64().Nullable()
                .WithColumn("EntityId").AsInt32().Nullable()
                .WithColumn("DocType").AsInt32().Nullable()
                .WithColumn("DocEntry").AsInt32().Nullable()
                .WithColumn("CreateDate").AsDateTime().Nullable()
                .WithColumn("KeyNfe").AsString(200).Nullable()
                .WithColumn("StatusId").AsInt32().Nullable()
                .WithColumn("IsManual").AsBoolean().Nullable()
                .WithColumn("SerialNfSe").AsString(30).Nullable()
                .WithColumn("IsCancel").AsBoolean().Nullable()
                .WithColumn("CancelId").AsInt32().Nullable()
                .WithColumn("IsText").AsBoolean().Nullable()
                .WithColumn("TypeOperation").AsInt32().Nullable()
                .WithColumn("IbgeCodeOperation").AsInt32().Nullable()
                .WithColumn("NumRPS").AsInt32().Nullable()
                .WithColumn("BatchGroupedId").AsInt64().Nullable()
                .WithColumn("BatchIdSub").AsInt64().Nullable()
                .WithColumn("NumTransmiting").AsInt32().Nullable()
                .WithColumn("IsSubstituicao").AsBoolean().Nullable()
                .WithColumn("DeliveryAddress").AsString(200).Nullable()
                .WithColumn("DataDeEmissao").AsDateTime().Nullable()
                .WithColumn("CnpjPrestador").AsString(14).Nullable()
                .WithColumn("InscricaoMunicipalPrestador").AsString(20).Nullable()
                .WithColumn("RazaoSocialPrestador").AsString(200).Nullable()
                .WithColumn("EnderecoPrestador").AsString(200).Nullable()
                .WithColumn("MunicipioPrestador").AsString(60).Nullable()
                .WithColumn("UfPrestador").AsString(2).Nullable()
                .WithColumn("IbgePrestador").AsInt32().Nullable()
                .WithColumn("CepPrestador").AsString(10).Nullable()
                .WithColumn("TelefonePrestador").AsString(20).Nullable()
                .WithColumn("CpfCnpjTomador").AsString(14).Nullable()
                .WithColumn("InscricaoMunicipalTomador").AsString(20).Nullable()
                .WithColumn("RazaoSocialTomador").AsString(200).Nullable()
                .WithColumn("LogradouroTomador").AsString(60).Nullable()
                .WithColumn("NumeroEnderecoTomador").AsString(10).Nullable()
                .WithColumn("BairroTomador").AsString(60).Nullable()
                .WithColumn("CidadeTomador").AsString(60).Nullable()
                .WithColumn("UfTomador").AsString(2).Nullable()
                .WithColumn("IbgeTomador").AsInt32().Nullable()
                .WithColumn("CepTomador").AsString(10).Nullable()
                .WithColumn("TelefoneTomador").AsString(20).Nullable()
                .WithColumn("EmailTomador").AsString(100).Nullable()
                .WithColumn("ItemListaServico").AsString(20).Nullable()
                .WithColumn("Discriminacao").AsString(2000).Nullable()
                .WithColumn("ValorPis").AsDecimal().Nullable()
                .WithColumn("ValorCofins").AsDecimal().Nullable()
                .WithColumn("ValorIr").AsDecimal().Nullable()
                .WithColumn("ValorInss").AsDecimal().Nullable()
                .WithColumn("ValorCsll").AsDecimal().Nullable()
                .WithColumn("ValorDeducoes").AsDecimal().Nullable()
                .WithColumn("ValorDescontoIncondicionado").AsDecimal().Nullable()
                .WithColumn("ValorDescontoCondicionado").AsDecimal().Nullable()
                .WithColumn("ValorOutrasRetencoes").AsDecimal().Nullable()
                .WithColumn("ValorServico").AsDecimal().Nullable()
                .WithColumn("ValorLiquido").AsDecimal().Nullable()
                .WithColumn("ValorAliquotaIss").AsDecimal().Nullable()
                .WithColumn("ValorIss").AsDecimal().Nullable()
                .WithColumn("IssRetido").AsBoolean().Nullable()
                .WithColumn("QtdServicos").AsDecimal().Nullable()
                ;
        }
    }

    /// <summary>
    /// Down drops the whole table whenever it exists, including a table that was already present
    /// before Up only added columns. All of its rows are lost with it. The existence check keeps
    /// Down from failing when the table is already gone.
    /// </summary>
    public override void Down()
    {
        // Remover a tabela caso ocorra algum erro durante a migração dos dados
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
