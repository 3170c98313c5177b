/*
 * Defines a FluentMigrator migration whose Up step calls one helper three times, each with a table
 * prefix and its object type code.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101000100L)]
public partial class _20260101000100_OPCH_PCH6_ODPO_DPO6_Criacao_Das_Tabelas : Migration
{
    public override void Up()
    {
        CriarTabelaDocumentoEParcela(pchOuDpoOuTpc: "PCH", objType: "18");
        CriarTabelaDocumentoEParcela(pchOuDpoOuTpc: "DPO", objType: "204");
        CriarTabelaDocumentoEParcela(pchOuDpoOuTpc: "RPC", objType: "19");
    }
}
