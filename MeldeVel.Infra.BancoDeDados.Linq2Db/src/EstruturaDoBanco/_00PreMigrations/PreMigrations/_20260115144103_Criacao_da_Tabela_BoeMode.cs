/*
 * Creates a lookup table with an integer Id primary key and a nullable Description of up to 100
 * characters, and names it through PrefixoDeTabela. A new table is seeded with seven rows, Ids 0
 * to 6. If the table already exists, each column only goes through CriarCampoSeNaoExiste and no
 * rows are added. Down drops the table if it is present.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144103, "Criação da tabela IV_IB_BoeMode")]
public class _20260115144103_Criacao_da_Tabela_BoeMode : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoeMode");

    public override void Up()
    {
        if (this.Schema.Table(_nomeDaTabela).Exists())
        {
            
            // The chain after ?. runs only when CriarCampoSeNaoExiste returns a builder, so on
            // null neither the type nor the key is declared.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Id")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
        }
        else
        {
            this.Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable()
                .WithColumn("Description").AsString(100).Nullable();
            
            // Id is the primary key, so each seed value must stay unique; Id 0 holds the
            // placeholder description.
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 0, Description = "Não definido" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 1, Description = "Normal" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 2, Description = "Descontado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 3, Description = "Vinculado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 4, Description = "Garantia" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 5, Description = "Não Alterar" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 6, Description = "Débito Automático" });
        }
    }

    public override void Down()
    {
        var tabelaExiste = this.Schema.Table(_nomeDaTabela).Exists();
        if (tabelaExiste)
        {
            this.Delete.Table(_nomeDaTabela);
        }
    }
}
