using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;


/// <summary>
/// The description string is recorded with the version in the migration history.
/// </summary>
[Migration(20260917130000, "Criação da Tabela OTRC")]
public class _20260917130000_OTRC_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OTRC";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // TrnsCode is the primary key, so each transaction code can appear only once.
        Create.Table(_nomeDaTabela)
            .WithColumn("TrnsCode").AsString(8).PrimaryKey()
            .WithColumn("TrnsCodDsc").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}
