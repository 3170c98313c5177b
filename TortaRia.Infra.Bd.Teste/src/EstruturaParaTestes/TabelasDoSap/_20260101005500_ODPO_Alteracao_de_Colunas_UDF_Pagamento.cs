/*
 * Gives ODPO the same four nullable payment columns as OPCH, three strings of up to 50 characters
 * and one integer, and removes them on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005500)]
public class _20260101005500_ODPO_Alteracao_de_Colunas_UDF_Pagamento : Migration
{
    private readonly string _nomeDaTabela = "ODPO";

    public override void Up()
    {
        // A missing ODPO makes both Up and Down do nothing, and the migration still counts as
        // applied.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // The presence of U_IB_Banco alone marks the whole set as added.
        if (Schema.Table(_nomeDaTabela).Column("U_IB_Banco").Exists())
            return;

        Alter.Table(_nomeDaTabela)
            .AddColumn("U_IB_Banco").AsString(50).Nullable()
            .AddColumn("U_IB_Agencia").AsString(50).Nullable()
            .AddColumn("U_IB_Conta").AsString(50).Nullable()
            .AddColumn("U_IB_ItemFluxo").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        if (!Schema.Table(_nomeDaTabela).Column("U_IB_Banco").Exists())
            return;

        Delete.Column("U_IB_Banco").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Agencia").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Conta").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_ItemFluxo").FromTable(_nomeDaTabela);
    }
}
