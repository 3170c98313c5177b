using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela HTM1 (ligação de equipas vs funcionários; SAP Business One).
/// </summary>
[Migration(20260923120200)]
public class _20260923120200_HTM1_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "HTM1";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;
        
        // The key is teamID plus empID, so one employee can belong to several teams but the same
        // pair cannot appear twice.
        Create.Table(NomeDaTabela)
            .WithColumn("teamID").AsInt32().PrimaryKey()
            .WithColumn("empID").AsInt32().PrimaryKey();
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        Delete.Table(NomeDaTabela);
    }
}
