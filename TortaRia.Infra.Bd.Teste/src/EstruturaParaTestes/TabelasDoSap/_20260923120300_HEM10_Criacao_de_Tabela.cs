/*
 * Creates the HEM10 table for tests when missing and drops it on rollback when present, so reruns
 * are harmless.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela HEM10 (funcionários vs filiais; SAP Business One).
/// </summary>
[Migration(20260923120300)]
public class _20260923120300_HEM10_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "HEM10";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;
        
        // BPLId and empID form a composite key, so one employee may appear under many branches but
        // each pair only once.
        Create.Table(NomeDaTabela)
            .WithColumn("BPLId").AsInt32().PrimaryKey()
            .WithColumn("empID").AsInt32().PrimaryKey();
    }

    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        Delete.Table(NomeDaTabela);
    }
}
