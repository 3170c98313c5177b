/*
 * Adds four nullable payment columns to an existing OPCH table and removes them on rollback;
 * nothing happens if OPCH is absent.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005100)]
public class _20260101005100_OPCH_Alteracao_de_Colunas_UDF_Pagamento : Migration
{
    private readonly string _nomeDaTabela = "OPCH";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only U_IB_Banco is probed: if it exists, Up assumes the other three were added with it
        // and adds none of them.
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

        // Reached only when U_IB_Banco exists; each of the four drops is a separate expression,
        // run after Down returns.
        Delete.Column("U_IB_Banco").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Agencia").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_Conta").FromTable(_nomeDaTabela);
        Delete.Column("U_IB_ItemFluxo").FromTable(_nomeDaTabela);
    }
}
