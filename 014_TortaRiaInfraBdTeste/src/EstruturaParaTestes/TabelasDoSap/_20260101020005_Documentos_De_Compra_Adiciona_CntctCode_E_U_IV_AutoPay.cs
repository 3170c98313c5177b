using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The contact person of the purchase documents (OPCH, ODPO, ORPC) and the automatic-payment user field of their
/// instalments (PCH6, DPO6, RPC6), which the open-instalment queries of the payments read.
/// </summary>
[Migration(20260101020005)]
public class _20260101020005_Documentos_De_Compra_Adiciona_CntctCode_E_U_IV_AutoPay : Migration
{
    private static readonly string[] Documentos = { "OPCH", "ODPO", "ORPC" };
    private static readonly string[] Parcelas = { "PCH6", "DPO6", "RPC6" };

    public override void Up()
    {
        foreach (var tabela in Documentos)
            if (!Schema.Table(tabela).Column("CntctCode").Exists())
                Alter.Table(tabela).AddColumn("CntctCode").AsInt32().Nullable();
        foreach (var tabela in Parcelas)
            if (!Schema.Table(tabela).Column("U_IV_AutoPay").Exists())
                Alter.Table(tabela).AddColumn("U_IV_AutoPay").AsString(1).Nullable();
    }

    public override void Down()
    {
        foreach (var tabela in Documentos) Delete.Column("CntctCode").FromTable(tabela);
        foreach (var tabela in Parcelas) Delete.Column("U_IV_AutoPay").FromTable(tabela);
    }
}
