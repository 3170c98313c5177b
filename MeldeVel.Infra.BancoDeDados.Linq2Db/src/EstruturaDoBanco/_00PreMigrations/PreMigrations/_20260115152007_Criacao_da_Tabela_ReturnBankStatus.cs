/*
 * Ensures a bank-return status lookup table exists with an ID key and a description. Up either
 * adds missing columns to an existing table and returns, or creates the table and seeds rows with
 * IDs 0 through 3. Down drops the table when it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115152007, "Criação da tabela IV_IB_ReturnBankStatus")]
public class _20260115152007_Criacao_da_Tabela_ReturnBankStatus : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnBankStatus");

    public override void Up()
    {
        // If Exists altera a tabela.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // If the helper yields null, the ?. skips the whole definition, including the primary
            // key.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(100).Nullable();
            return;
        }

        // Caso Not Exists cria a tabela e inclui dados na tabela.

        Create.Table(_nomeDaTabela)
            .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
            .WithColumn("Description").AsString(100).Nullable();

        // The four rows are written only when the table is created, so running Up against an
        // existing table adds no duplicates of these IDs.
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Informado" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Em Aberto" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Validado" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 3, Description = "Processado" });
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
