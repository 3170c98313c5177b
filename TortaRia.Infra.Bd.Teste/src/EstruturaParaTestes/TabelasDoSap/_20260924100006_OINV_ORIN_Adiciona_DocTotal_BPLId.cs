/*
 * Adds a nullable DocTotal decimal column and a nullable BPLId integer column to the OINV and ORIN
 * tables of the test schema, skipping any table that does not exist, and Down drops both columns
 * from ORIN first and then from OINV.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260924100006)]
public class _20260924100006_OINV_ORIN_Adiciona_DocTotal_BPLId : Migration
{
    private readonly string[] _nomesDasTabelas = new[] { "OINV", "ORIN" };

    private const string ColunaDeValorTotal = "DocTotal";
    private const string ColunaDeFilial = "BPLId";

    public override void Up()
    {
        AdicionarColunas(_nomesDasTabelas[0]);
        AdicionarColunas(_nomesDasTabelas[1]);
    }

    public override void Down()
    {
        RemoverColunas(_nomesDasTabelas[1]);
        RemoverColunas(_nomesDasTabelas[0]);
    }

    private void AdicionarColunas(string nomeDaTabela)
    {
        if (!Schema.Table(nomeDaTabela).Exists())
            return;

        // Only DocTotal is checked; when it exists the table is treated as already having both
        // columns, and BPLId is not looked at.
        if (Schema.Table(nomeDaTabela).Column(ColunaDeValorTotal).Exists())
            return;

        // Decimal(19, 6) keeps 6 digits after the point and up to 13 digits before it.
        Alter.Table(nomeDaTabela).AddColumn(ColunaDeValorTotal).AsDecimal(19, 6).Nullable()
             .AddColumn(ColunaDeFilial).AsInt32().Nullable();
    }

    private void RemoverColunas(string nomeDaTabela)
    {
        if (!Schema.Table(nomeDaTabela).Exists())
            return;

        if (!Schema.Table(nomeDaTabela).Column(ColunaDeValorTotal).Exists())
            return;

        Delete.Column(ColunaDeValorTotal).FromTable(nomeDaTabela);
        Delete.Column(ColunaDeFilial).FromTable(nomeDaTabela);
    }
}
