using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Migration: criação da tabela OUSG (Grupos de utilizadores; SAP Business One).
/// </summary>
[Migration(20260924092401)]
public class _20260924092401_OUSG_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = "OUSG";
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;
        
        Create.Table(_nomeDaTabela)
            .WithColumn("ID").AsString().PrimaryKey()
            .WithColumn("Usage").AsString(20).Nullable();
    }
    
    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
