/*
 * Seeds the ADM1 test table with one address row in Up, and Down empties the table. Both steps are
 * skipped if the table does not exist.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004300)]
public class _20260101004300_ADM1_Dados_Iniciais : Migration
{
    private readonly string _nomeDaTabela = "ADM1";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Insert.IntoTable(_nomeDaTabela)
            .Row(new
            {
                Street = "RUA", 
                StreetNo = "Exemplo",
                Block = "100",
                ZipCode = " ",
                City = "Bairro Exemplo",
                County = "Sao Paulo",
                State = "SP",
                Country = "BR",
                U_IB_CEP = "01000-000"
            });
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.FromTable(_nomeDaTabela).AllRows();
    }
}
