/*
 * Creates or completes a small lookup table of contract types whose ID is a plain integer key
 * without identity. Only a freshly created table receives the three seed rows, with IDs 0, 1 and
 * 2. When the table already exists, Up adds only missing columns and leaves the existing rows as
 * they are.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144209, "Criação da tabela IV_IB_ContractType")]
public class _20260115144209_Criacao_da_Tabela_ContractType : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractType");
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").NotNullable()
                .WithColumn("Description").AsString(100).Nullable();
            
            // Each row sets its ID explicitly, which works because ID was not declared Identity;
            // row 0 is the "Não Informado" entry.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 0, 
                Description = "Não Informado"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 1, 
                Description = "Cobrança"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 2, 
                Description = "Pagamento"
            });
        }
        
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table( _nomeDaTabela);
        }
    }
}
