/*
 * Creates the OSLP table for tests when it is absent, keyed on SlpCode; Down drops the table.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela OSLP (Colaborador de vendas; SAP Business One).
/// </summary>
[Migration(20260924094201)]
public class _20260924094201_OSLP_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = "OSLP";
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;
        // Only SlpCode is required, so an insert may leave SlpName and Active null.
        Create.Table(_nomeDaTabela)
            .WithColumn("SlpCode").AsInt32().PrimaryKey()
            .WithColumn("SlpName").AsString(155).Nullable()
            .WithColumn("Active").AsString(1).Nullable();
    }
    
    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }

}
