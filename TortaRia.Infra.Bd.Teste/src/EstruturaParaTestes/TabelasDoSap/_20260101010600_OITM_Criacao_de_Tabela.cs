/*
 * Creates an OITM table keyed by a 50-character ItemCode, with a nullable name and group code, and
 * drops it on rollback if present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010600)]
public class _20260101010600_OITM_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OITM";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // ItmsGrpCod is stored as a string of up to 20 characters, not as a number.
        Create.Table(_nomeDaTabela)
            .WithColumn("ItemCode").AsString(50).NotNullable().PrimaryKey()
            .WithColumn("ItemName").AsString(200).Nullable()
            .WithColumn("ItmsGrpCod").AsString(20).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}
