using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// SAP keeps the instalment percentage (PCH6, DPO6, RPC6) and the withholding tax amount (PCH5, DPO5, RPC5) as
/// decimals; the withheld value of the open-instalment queries rounds their product.
/// </summary>
[Migration(20260101020006)]
public class _20260101020006_Parcelas_E_Impostos_De_Compra_Colunas_Com_Tipo_Do_Sap : Migration
{
    public override void Up()
    {
        foreach (var tabela in new[] { "PCH6", "DPO6", "RPC6" })
            Alter.Table(tabela).AlterColumn("InstPrcnt").AsDecimal(19, 6).Nullable();
        foreach (var tabela in new[] { "PCH5", "DPO5", "RPC5" })
            Alter.Table(tabela).AlterColumn("WTAmnt").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
    }
}
