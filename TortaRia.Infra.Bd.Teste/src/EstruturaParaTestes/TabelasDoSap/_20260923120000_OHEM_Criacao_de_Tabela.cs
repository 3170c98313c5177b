/*
 * Creates the OHEM table for tests when it does not yet exist and drops it on rollback, skipping
 * either step when the table's state already matches.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela OHEM (dados do funcionário; SAP Business One).
/// </summary>
[Migration(20260923120000)]
public class _20260923120000_OHEM_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "OHEM";
    
    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;
        // manager is nullable but defaults to 0, so an insert that omits it stores 0, not null.
        Create.Table(NomeDaTabela)
            .WithColumn("empID").AsInt32().PrimaryKey()
            .WithColumn("userId").AsInt32().Nullable()
            .WithColumn("dept").AsInt32().Nullable()
            .WithColumn("manager").AsInt32().Nullable().WithDefaultValue(0);
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        Delete.Table(NomeDaTabela);
    }
}
