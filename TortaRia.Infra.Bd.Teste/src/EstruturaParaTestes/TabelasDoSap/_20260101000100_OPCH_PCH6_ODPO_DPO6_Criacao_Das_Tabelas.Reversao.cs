/*
 * Reverts the migration by dropping, for each of three prefixes, the table suffixed 6 and then the
 * O-prefixed one.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

using FluentMigrator;

public partial class _20260101000100_OPCH_PCH6_ODPO_DPO6_Criacao_Das_Tabelas : Migration
{
    public override void Down()
    {
        RemoverTabelaDocumentoEParcela("PCH");
        RemoverTabelaDocumentoEParcela("DPO");
        RemoverTabelaDocumentoEParcela("RPC");
    }

    private void RemoverTabelaDocumentoEParcela(string nomeDaTabela)
    {
        // For example, "PCH" removes PCH6 and then OPCH, and a table that does not exist is
        // skipped.
        if (Schema.Table(nomeDaTabela + "6").Exists())
            Delete.Table(nomeDaTabela + "6");

        if (Schema.Table("O" + nomeDaTabela).Exists())
            Delete.Table("O" + nomeDaTabela);
    }
}
