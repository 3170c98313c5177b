/*
 * Creates the OMTH table for tests if it is absent and drops it on rollback if it exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela OMTH (SAP Business One).
/// </summary>
[Migration(20260923140000)]
public class _20260923140000_OMTH_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "OMTH";
    
    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;
        // The key spans MatchNum and MthAcctCod, so the same MatchNum may repeat under different
        // account codes.
        Create.Table(NomeDaTabela)
            .WithColumn("MatchNum").AsInt32().PrimaryKey()
            .WithColumn("MthAcctCod").AsString(15).PrimaryKey();
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        Delete.Table(NomeDaTabela);
    }
}
