/*
 * Adds nullable double columns U_IV_Multa and U_IV_Juros to an existing RPC6 table and removes
 * them on rollback, doing nothing when the table is absent.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005800)]
public class _20260101005800_RPC6_Alteracao_de_Colunas_UDF_Juros_Multa : Migration
{
    private readonly string _nomeDaTabela = "RPC6";
    
    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        // Only U_IV_Multa is checked, so its presence alone skips adding both columns.
        if (Schema.Table(_nomeDaTabela).Column("U_IV_Multa").Exists()) return;

        Alter.Table(_nomeDaTabela).AddColumn("U_IV_Multa").AsDouble().Nullable().AddColumn("U_IV_Juros").AsDouble().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        // Likewise, U_IV_Juros is dropped only when U_IV_Multa exists.
        if (!Schema.Table(_nomeDaTabela).Column("U_IV_Multa").Exists()) return;

        Delete.Column("U_IV_Multa").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_Juros").FromTable(_nomeDaTabela);
    }
}
