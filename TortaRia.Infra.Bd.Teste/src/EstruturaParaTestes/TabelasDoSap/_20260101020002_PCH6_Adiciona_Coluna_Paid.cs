using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The amount paid of an instalment of the purchase invoice, which the instalment mapping reads and the PCH6
/// migration does not create.
/// </summary>
[Migration(20260101020002)]
public class _20260101020002_PCH6_Adiciona_Coluna_Paid : Migration
{
    private const string NomeDaTabela = "PCH6";

    public override void Up()
    {
        if (!Schema.Table(NomeDaTabela).Column("Paid").Exists())
            Alter.Table(NomeDaTabela).AddColumn("Paid").AsDouble().Nullable();
    }

    public override void Down()
    {
        Delete.Column("Paid").FromTable(NomeDaTabela);
    }
}
