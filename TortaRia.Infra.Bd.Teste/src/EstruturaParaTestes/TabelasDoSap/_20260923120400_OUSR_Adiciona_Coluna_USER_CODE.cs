using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: adiciona a coluna USER_CODE na tabela OUSR (SAP Business One).
/// Migration em separado por a tabela existir em ambiente de dev mas nao existir em testes
/// </summary>
[Migration(20260923120400)]
public class _20260923120400_OUSR_Adiciona_Coluna_USER_CODE : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "OUSR";
    private readonly string NomeDaColuna = "USER_CODE";
    
    public override void Up()
    {
        // OUSR is not created here, so this does nothing when the table is absent.
        if (!Schema.Table(NomeDaTabela).Exists()) return;

        // teoricamente nao ocorre, mas nao da erro caso rode duas vezes
        if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists()) return;

        Alter.Table(NomeDaTabela)
            .AddColumn(NomeDaColuna).AsString(50).Nullable();
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        // Rolling back twice, or rolling back when the column was never added, does not fail
        // because of this check.
        if (!Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists()) return;
        
        // Delete.Column() aplica-se a um objeto FromTable intermédio (não ao Schema). 
        Delete.Column(NomeDaColuna).FromTable(NomeDaTabela);
    }
}
