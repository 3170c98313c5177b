/*
 * Declares FluentMigrator migration 1, whose Up step makes one helper call for each of three
 * prefix-and-code pairs.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(1)]
public partial class _001_OPCH_PCH6_ODPO_DPO6_Criacao_Das_Tabelas : Migration
{
    /// <summary>
    /// The migration runner calls Up when it applies version 1.
    /// </summary>
    public override void Up()
    {
        CriarTabelaDocumentoEParcela("PCH", "18");
        CriarTabelaDocumentoEParcela("DPO", "204");
        CriarTabelaDocumentoEParcela("RPC", "19");
    }
}
