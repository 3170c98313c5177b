/*
 * Creates the DPO15 line table in the test database, with a primary key made of DocEntry and
 * LineNum together, unless a table with that name already exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260909105200)]
public class _20260909105200_DPO15_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "DPO15";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        // DocEntry is part of the composite key and also a foreign key to ODPO.DocEntry, so ODPO
        // with that column must exist before this runs.
        Create.Table(NomeDaTabela)
            .WithColumn("DocEntry").AsInt32().PrimaryKey().ForeignKey("ODPO", "DocEntry")
            .WithColumn("LineNum").AsInt32().PrimaryKey()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("BaseNetSc").AsDecimal(19, 6).Nullable()
            .WithColumn("PaidNetSc").AsDecimal(19, 6).Nullable()
            .WithColumn("DpApplNetS").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}
