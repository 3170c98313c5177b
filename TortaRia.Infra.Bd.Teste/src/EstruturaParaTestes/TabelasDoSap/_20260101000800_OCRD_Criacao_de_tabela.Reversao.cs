/*
 * Drops the OCRD table when this migration is rolled back, and does nothing if the table is
 * already absent.
 */
using FluentMigrator;
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

public partial class _20260101000800_OCRD_Criacao_de_tabela : Migration
{
    private readonly string NomeDaTabela = "OCRD";
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists())
        {
            return;
        }
        Delete.Table(NomeDaTabela);
    }

}
