/*
 * Seeds the OADM test table with one company row in Up and clears the table in Down. Both
 * directions are skipped when the table does not exist.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004200)]
public class _20260101004200_OADM_Dados_Iniciais : Migration
{
    private readonly string _nomeDaTabela = "OADM";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Up does not check for existing rows, so each run inserts another row.
        Insert.IntoTable(_nomeDaTabela)
            .Row(new
            {
                CompnyName = "Empresa De Teste", 
                LicTradNum = "12345678000100",
                SolVersio = "Y",
                CompnyAddr = "BRASIL",
                HldCode = "BR",
                MainCurncy = "BRL",
                HldList = "Feriados",
                MinPrcMrgn = 2,
                TlrPrcMrg = 6
            });
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Deletes every row in the table, not only the one Up inserted.
        Delete.FromTable(_nomeDaTabela).AllRows();
    }
}
