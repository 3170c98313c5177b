/*
 * Adds nullable double columns U_IV_Multa and U_IV_Juros to PCH6 when that table exists, and drops
 * both in Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005200)]
public class _20260101005200_PCH6_Alteracao_de_Colunas_UDF_Juros_Multa : Migration
{
    private readonly string _nomeDaTabela = "PCH6";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // U_IV_Multa stands for the pair; if it is present, U_IV_Juros is neither checked nor
        // added.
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

        // Without U_IV_Multa, Down drops neither column.
        if (!Schema.Table(_nomeDaTabela).Column("U_IV_Multa").Exists())
            return;

        Delete.Column("U_IV_Multa").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_Juros").FromTable(_nomeDaTabela);
    }
}
