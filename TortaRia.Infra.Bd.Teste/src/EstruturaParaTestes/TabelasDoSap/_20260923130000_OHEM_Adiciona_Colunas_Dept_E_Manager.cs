using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: atualização da tabela OHEM (funcionários; SAP Business One).
/// Migration em separado por a tabela existir em ambiente de dev mas nao existir em testes
/// </summary>
[Migration(20260923130000)]
public class _20260923130000_OHEM_Adiciona_Colunas_Dept_E_Manager : FluentMigrator.Migration
{
    private readonly string NomeDaTabela = "OHEM";
    
    public override void Up()
    {
        // Only an OHEM that already exists is extended; if it is absent, nothing is created.
        if (!Schema.Table(NomeDaTabela).Exists()) return;
        
        // Each column is checked on its own, so a table that has only one of them gets the other.
        if (!Schema.Table(NomeDaTabela).Column("dept").Exists())
        {
            Alter.Table(NomeDaTabela).AddColumn("dept").AsInt32().Nullable();
        }

        if (!Schema.Table(NomeDaTabela).Column("manager").Exists())
        {
            // This matches the creation migration: nullable with a default of 0.
            Alter.Table(NomeDaTabela).AddColumn("manager").AsInt32().Nullable()
                .WithDefaultValue(0);
        }
    }
    
    public override void Down()
    {
        if (!Schema.Table(NomeDaTabela).Exists()) return;

        // Columns are dropped in the reverse order of Up, and each drop is skipped when its column
        // is absent.
        if (Schema.Table(NomeDaTabela).Column("manager").Exists())
        {
            Delete.Column("manager").FromTable(NomeDaTabela);
        }
        if (Schema.Table(NomeDaTabela).Column("dept").Exists())
        {
            Delete.Column("dept").FromTable(NomeDaTabela);
        }
    }
}
