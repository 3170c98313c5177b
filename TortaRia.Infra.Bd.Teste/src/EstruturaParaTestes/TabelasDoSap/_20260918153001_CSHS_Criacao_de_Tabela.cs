/*
 * Creates the CSHS fixture table in the test database with FluentMigrator, returning early when it
 * already exists, and on rollback drops it only if it is present, so both directions can run again
 * without error.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Tabela fixture do SAP: Pesquisas (CSHS).
/// </summary>
[Migration(20260918153001, TransactionBehavior.Default)]
public class _20260918153001_CSHS_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "CSHS";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        // IndexID is the primary key and the only required column, so each test row must give it a
        // distinct value.
        Create.Table(NomeDaTabela)
            .WithColumn("IndexID").AsInt32().PrimaryKey()
            .WithColumn("FormID").AsString(20).Nullable()
            .WithColumn("ItemID").AsString(50).Nullable()
            .WithColumn("QueryId").AsInt32().Nullable()
            .WithColumn("ColID").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
