/*
 * Creates the ATC1 and OADP tables in the test database when each is missing, and drops each in
 * Down when it is present. The two tables are checked independently, so one that already exists
 * does not stop the other from being created or removed.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260916164913)]
public class _20260916164913_ATC1_OADP_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabelaAtc1 = "ATC1";
    private readonly string NomeDaTabelaOadp = "OADP";

    public override void Up()
    {
        if (!Schema.Table(NomeDaTabelaAtc1).Exists())
        {
            // No primary key is declared on ATC1, so AbsEntry must be given but several rows may
            // share the same value.
            Create.Table(NomeDaTabelaAtc1)
                .WithColumn("AbsEntry").AsInt32()
                .WithColumn("srcPath").AsString(254).Nullable()
                .WithColumn("trgtPath").AsString(254).Nullable()
                .WithColumn("FileName").AsString(254).Nullable()
                .WithColumn("FileExt").AsString(10).Nullable();
        }

        if (!Schema.Table(NomeDaTabelaOadp).Exists())
        {
            // OADP gets a single nullable column and no key, so it accepts any number of rows,
            // even rows whose AttachPath is null.
            Create.Table(NomeDaTabelaOadp)
                .WithColumn("AttachPath").AsString(254).Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabelaAtc1).Exists())
            Delete.Table(NomeDaTabelaAtc1);

        if (Schema.Table(NomeDaTabelaOadp).Exists())
            Delete.Table(NomeDaTabelaOadp);
    }
}
