/*
 * Adds nullable U_IB_Banco, U_IB_Agencia, U_IB_Conta and U_IB_ItemFluxo columns to ORPC if that
 * table exists, and drops them on rollback.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005600)]
public class _20260101005600_ORPC_Alteracao_de_Colunas_UDF_Pagamento : Migration
{
    private readonly string _nomeDaTabela = "ORPC";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // If U_IB_Banco is already there, nothing is added, even when some of the other three
        // columns are missing.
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

        // Down keys on the same column, so running it twice drops the columns only once.
        if (!Schema.Table(_nomeDaTabela).Column("U_IB_Banco").Exists())
            return;

        Delete.Column("U_IB_Banco").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Agencia").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Conta").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_ItemFluxo").FromTable(_nomeDaTabela);
    }
}
