/*
 * Creates an OBOT table keyed by AbsEntry, with a nullable transaction id, two dates and a
 * one-character status, and drops it on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005900)]
public class _20260101005900_OBOT_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OBOT";

    public override void Up()
    {
        // An existing table is kept as it is, and its columns are not compared with these.
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("AbsEntry").AsInt32().PrimaryKey()
            .WithColumn("TransId").AsInt32().Nullable()
            .WithColumn("PostDate").AsDateTime().Nullable()
            .WithColumn("TranDate").AsDateTime().Nullable()
            .WithColumn("StatusTo").AsString(1).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}
