/*
 * Creates the prefixed ReturnFile table, or completes it if it already exists, with an identity
 * integer key ID and a nullable binary File column. Up checks whether the table exists and takes
 * one of two paths. Either way, File gets a different type per database provider: BLOB for
 * HanaForMigration and varbinary(MAX) for SqlServerForMigration. Down drops the table only when it
 * exists.
 */
using FluentMigrator;
using FluentMigrator.Runner.Generators.Hana;
using FluentMigrator.Runner.Generators.SqlServer;
using System.Data.Common;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using B1SLayer;
using TipoBancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144502, "Criação da tabela IV_IB_ReturnFile")]
public class _20260115144502_Criacao_da_Tabela_ReturnFile : Migration
{
    /// <summary>
    /// PrefixoDeTabela builds the table name from "ReturnFile". Up and Down both use this name.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnFile");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // When the helper returns null, the ?. skips the chained definition, so nothing is
            // declared for that column.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?
                .AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "File", TipoBancoDeDados.HanaForMigration)?
                .AsCustom("BLOB").Nullable();
            // The column name File is passed a second time with the other provider constant, so
            // each provider gets its own binary type.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "File", TipoBancoDeDados.SqlServerForMigration)?
                .AsCustom("varbinary(MAX)").Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();
            // Create.Table above defines only ID. File is added here through IfDatabase, so only
            // the statement for the running provider is applied.
            IfDatabase(TipoBancoDeDados.HanaForMigration).Alter.Table(_nomeDaTabela).AddColumn("File").AsCustom("BLOB").Nullable();
            IfDatabase(TipoBancoDeDados.SqlServerForMigration).Alter.Table(_nomeDaTabela).AddColumn("File").AsCustom("varbinary(MAX)").Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // If the table is absent, rollback does nothing.
            Delete.Table(_nomeDaTabela);
        }
    }
}
