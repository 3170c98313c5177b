/*
 * Ensures the PrjCodeSource lookup table exists with an ID key and a description. Up adds missing
 * columns to an existing table, or creates the table and seeds three rows with IDs 0 to 2. Down
 * drops the table when it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115152008, "Criação da tabela IV_IB_PrjCodeSource")]
public class _20260115152008_Criacao_da_Tabela_PrjCodeSource : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PrjCodeSource");

    public override void Up()
    {
        // If Exists altera a tabela.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Only the existing-table path uses the column helper, and a null result from it
            // short-circuits the chain.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(100).Nullable();
            return;
        }

        // Caso Not Exists cria a tabela e inclui dados na tabela.

        Create.Table(_nomeDaTabela)
            .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
            .WithColumn("Description").AsString(100).Nullable();

        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não definido" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Através do Contrato" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Através da Parcela" });
    }

    /// <summary>
    /// The existence check lets Down run without error when the table was never created or was
    /// already dropped. Dropping the table also removes the seeded rows.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
