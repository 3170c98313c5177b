/*
 * Defines a FluentMigrator migration that makes sure the reason table exists with four columns. Up
 * either adds missing columns to a table that is already there or creates the table from scratch,
 * and Down drops it if it is present. The table name is computed once per instance by a helper and
 * shared by both methods.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115152005, "Criação da tabela IV_IB_ReturnBankOcurrenceReason")]
public class _20260115152005_Criacao_da_Tabela_ReturnBankOcurrenceReason : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ReturnBankOcurrenceReason");

    public override void Up()
    {
        // If Exists altera a tabela.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Each helper call is followed by ?., so when the helper yields null the rest of the
            // column definition is skipped. The early return stops Create.Table from running
            // against a table that already exists.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ReturnOfBankOccId")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Code")?.AsString(60).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(400).Nullable();
            return;
        }

        // Caso Not Exists cria a tabela.

        Create.Table(_nomeDaTabela)
            .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
            .WithColumn("ReturnOfBankOccId").AsInt32().Nullable()
            .WithColumn("Code").AsString(60).Nullable()
            .WithColumn("Description").AsString(400).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
