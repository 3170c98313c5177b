/*
 * Migration 20260101002700 creates CINF with two optional string columns and no key. EnbSgmnAct
 * holds a single character, and both Up and Down first check whether the table exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002700)]
public class _20260101002700_CINF_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "CINF";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("InstallNo").AsString(20).Nullable()
            .WithColumn("EnbSgmnAct").AsString(1).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabela).Exists() is false)
            return;

        Delete.Table(NomeDaTabela);
    }
}
