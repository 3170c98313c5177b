/*
 * Migration 20260101002400 creates OUSR, with USERID as its integer primary key and an optional
 * U_NAME of up to 155 characters. Up and Down each check whether the table exists before they act.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002400)]
public class _20260101002400_OUSR_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "OUSR";
    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("U_NAME").AsString(155).Nullable()
            .WithColumn("USERID").AsInt32().PrimaryKey();
    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabela).Exists() is false)
            return;

        Delete.Table(NomeDaTabela);
    }
}
