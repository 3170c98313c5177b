using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The amount paid of an instalment of the down payment and of the credit note of purchases, which the instalment
/// mapping reads as it does on PCH6 (20260101020002).
/// </summary>
[Migration(20260101020010)]
public class _20260101020010_DPO6_RPC6_Adiciona_Coluna_Paid : Migration
{
    private static readonly string[] Parcelas = { "DPO6", "RPC6" };

    public override void Up()
    {
        foreach (var tabela in Parcelas)
            if (!Schema.Table(tabela).Column("Paid").Exists())
                Alter.Table(tabela).AddColumn("Paid").AsDouble().Nullable();
    }

    public override void Down()
    {
        foreach (var tabela in Parcelas)
            Delete.Column("Paid").FromTable(tabela);
    }
}
