/*
 * Creates a CDC1 table keyed by an 8-character CdcCode, with a nullable day count and a
 * decimal(19,6) discount, and drops it on rollback when present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010200)]
public class _20260101010200_CDC1_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "CDC1";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // CdcCode holds at most 8 characters, so longer codes do not fit.
        Create.Table(_nomeDaTabela)
            .WithColumn("CdcCode").AsString(8).NotNullable().PrimaryKey()
            .WithColumn("NumOfDays").AsInt32().Nullable()
            .WithColumn("Discount").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}
