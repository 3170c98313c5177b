/*
 * Adds USER_CODE, SUPERUSER and FontSize to an existing OUSR table and removes them on rollback;
 * if OUSR is absent, neither direction does anything. Up and Down hand each column to helpers that
 * check for it first, so a column already present is left as it is, and a missing one is not
 * dropped.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: atualização de colunas da tabela OUSR (utilizadores; SAP Business One).
/// </summary>
[Migration(20260924090501)]
public class _20260924090501_OUSR_Alteracao_de_Colunas : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = "OUSR";
    
    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        
        AdicionarColunaTexto("USER_CODE", 25);
        AdicionarColunaTexto("SUPERUSER", 1);
        AdicionarColunaInteiro("FontSize");
    }
    
    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return;

        RemoverColuna("FontSize");
        RemoverColuna("SUPERUSER");
        RemoverColuna("USER_CODE");
    }
    
    private void AdicionarColunaTexto(string nomeDaColuna, int tamanho)
    {
        // If USER_CODE was already added by the 20260923120400 migration, this return keeps that
        // column at its 50-character length instead of the 25 requested here.
        if (Schema.Table(_nomeDaTabela).Column(nomeDaColuna).Exists()) return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn(nomeDaColuna).AsString(tamanho).Nullable();
    }
    
    private void AdicionarColunaInteiro(string nomeDaColuna)
    {
        if (Schema.Table(_nomeDaTabela).Column(nomeDaColuna).Exists()) return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn(nomeDaColuna).AsInt32().Nullable();
    }
    
    private void RemoverColuna(string nomeDaColuna)
    {
        if (!Schema.Table(_nomeDaTabela).Column(nomeDaColuna).Exists()) return;
        
        // Delete.Column() aplica-se a um objeto FromTable intermédio (não ao Schema). 
        Delete.Column(nomeDaColuna).FromTable(_nomeDaTabela);
    }
}
