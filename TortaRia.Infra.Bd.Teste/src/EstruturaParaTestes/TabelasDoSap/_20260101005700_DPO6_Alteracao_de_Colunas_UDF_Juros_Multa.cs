/*
 * Adds two nullable double columns, U_IV_Multa and U_IV_Juros, to DPO6 when it exists, and drops
 * them in Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005700)]
public class _20260101005700_DPO6_Alteracao_de_Colunas_UDF_Juros_Multa : Migration
{
    private readonly string _nomeDaTabela = "DPO6";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Rerunning Up on a database that already has U_IV_Multa leaves the table unchanged.
        if (Schema.Table(_nomeDaTabela).Column("U_IV_Multa").Exists())
            return;

        Alter.Table(_nomeDaTabela)
            .AddColumn("U_IV_Multa").AsDouble().Nullable()
            .AddColumn("U_IV_Juros").AsDouble().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        if (!Schema.Table(_nomeDaTabela).Column("U_IV_Multa").Exists())
            return;

        // Both drops are queued together and run after Down returns.
        Delete.Column("U_IV_Multa").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_Juros").FromTable(_nomeDaTabela);
    }
}
