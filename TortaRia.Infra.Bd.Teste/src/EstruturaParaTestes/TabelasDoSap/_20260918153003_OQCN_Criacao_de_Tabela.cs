using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Tabela fixture do SAP: Categorias de pesquisa (OQCN).
/// Armazena códigos numéricos de agrupamento de queries.
/// </summary>
[Migration(20260918153003, TransactionBehavior.Default)]
public class _20260918153003_OQCN_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "OQCN";

    public override void Up()
    {
        // An existing OQCN is kept as it is, so a rerun does not fail.
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        // CategoryId is the primary key, so inserting the same category code twice fails. CatName
        // may be null.
        Create.Table(NomeDaTabela)
            .WithColumn("CategoryId").AsInt32().PrimaryKey()
            .WithColumn("CatName").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
