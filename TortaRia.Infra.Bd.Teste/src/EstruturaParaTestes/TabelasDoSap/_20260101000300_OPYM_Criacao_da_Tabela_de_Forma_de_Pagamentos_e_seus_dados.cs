/*
 * Creates the OPYM payment-method table and drops it on reversal, and each direction returns early
 * when the table is already present or already absent.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

using FluentMigrator;

[Migration(20260101000300)]
public class _20260101000300_OPYM_Criacao_da_Tabela_de_Forma_de_Pagamentos_e_seus_dados : Migration
{
    private readonly string _nomeDaTabela = "OPYM";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // No rows are seeded here, and because PayMethCod is the primary key, each code must be
        // unique.
        Create.Table(_nomeDaTabela)
        .WithColumn("PayMethCod").AsString(30).PrimaryKey()
        .WithColumn("Descript").AsString(200)
        .WithColumn("Type").AsString(1)
        .WithColumn("BankTransf").AsString(1);
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}
