/*
 * Follows the same create-or-complete pattern for a three-row lookup table with Ids 0 to 2. Here
 * the table name is the bare literal rather than a PrefixoDeTabela result.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, so this one runs after
/// 20260115144103 and before 20260115144105.
/// </summary>
[Migration(20260115144104, "Criação da tabela BoeOrigin")]
public class _20260115144104_Criacao_da_Tabela_BoeOrigin : Migration
{
    private readonly string _nomeDaTabela = "BoeOrigin";

    public override void Up()
    {
        if (this.Schema.Table(_nomeDaTabela).Exists())
        {
            
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Id")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
        }
        else
        {
            this.Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable()
                .WithColumn("Description").AsString(100).Nullable();

            // Rows are inserted only on the creation branch, so running Up against an existing
            // table adds nothing.
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 0, Description = "Não Informado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 1, Description = "Contas a Receber" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 2, Description = "Carteira de Recebíveis" });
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
