/*
 * Creates the OUQR fixture table in the test database, returning early if it already exists, and
 * on rollback drops it only when present, so repeated runs in either direction succeed.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Tabela fixture do SAP: Queries (OUQR).
/// </summary>
[Migration(20260918153002, TransactionBehavior.Default)]
public class _20260918153002_OUQR_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "OUQR";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        // IntrnalKey is the primary key and the only required column; QString holds at most 4000
        // characters.
        Create.Table(NomeDaTabela)
            .WithColumn("IntrnalKey").AsInt32().PrimaryKey()
            .WithColumn("QCategory").AsInt32().Nullable()
            .WithColumn("QName").AsString(100).Nullable()
            .WithColumn("QString").AsString(4000).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
