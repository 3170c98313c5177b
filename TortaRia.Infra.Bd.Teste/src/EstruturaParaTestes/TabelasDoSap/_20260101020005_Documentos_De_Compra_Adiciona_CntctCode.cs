using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The contact person of the purchase documents (OPCH, ODPO, ORPC), which the open-instalment queries of the payments
/// read as the payment's beneficiary. The instalments' automatic-payment user fields (U_IV_AutoPay, U_IV_ContratoID, ...)
/// stay out: the tests of those queries expect the test company to lack them.
/// </summary>
[Migration(20260101020005)]
public class _20260101020005_Documentos_De_Compra_Adiciona_CntctCode : Migration
{
    private static readonly string[] Documentos = { "OPCH", "ODPO", "ORPC" };

    public override void Up()
    {
        foreach (var tabela in Documentos)
            if (!Schema.Table(tabela).Column("CntctCode").Exists())
                Alter.Table(tabela).AddColumn("CntctCode").AsInt32().Nullable();
    }

    public override void Down()
    {
        foreach (var tabela in Documentos) Delete.Column("CntctCode").FromTable(tabela);
    }
}
