/*
 * Creates the HEM5 table for tests unless it already exists, and drops it on rollback only when it
 * is present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela HEM5 (permissões de funcionários por objeto; SAP Business One).
/// </summary>
[Migration(20260923120100)]
public class _20260923120100_HEM5_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "HEM5";
    
    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;
        // empID and Object together form the primary key, so an employee has at most one row per
        // object; the six single-character flags are not nullable and default to N, so an insert
        // giving only the keys stores N in every flag.
        Create.Table(NomeDaTabela)
            .WithColumn("empID").AsInt32().PrimaryKey()
            .WithColumn("Object").AsString(20).PrimaryKey()
            .WithColumn("Dept").AsString(1).NotNullable().WithDefaultValue("N")
            .WithColumn("Manager").AsString(1).NotNullable().WithDefaultValue("N")
            .WithColumn("Peer").AsString(1).NotNullable().WithDefaultValue("N")
            .WithColumn("Subord").AsString(1).NotNullable().WithDefaultValue("N")
            .WithColumn("Team").AsString(1).NotNullable().WithDefaultValue("N")
            .WithColumn("Branch").AsString(1).NotNullable().WithDefaultValue("N");
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        Delete.Table(NomeDaTabela);
    }
}
