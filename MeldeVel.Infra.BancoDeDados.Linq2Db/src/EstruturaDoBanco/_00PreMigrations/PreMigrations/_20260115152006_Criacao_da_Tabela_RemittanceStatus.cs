/*
 * Migration for a status lookup table with an ID key and a description. Up reconciles the columns
 * of an existing table, or creates the table and seeds four fixed rows. Down drops the table when
 * it is present. FluentMigrator applies migrations in ascending version order, so this one runs
 * right after the reason-table migration.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115152006, "Criação da tabela IV_IB_RemittanceStatus")]
public class _20260115152006_Criacao_da_Tabela_RemittanceStatus : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RemittanceStatus");

    public override void Up()
    {
        // If Exists altera a tabela.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Unlike the reason table, ID has no Identity here, so the inserts below supply its
            // values explicitly.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?.AsString(100).Nullable();
            return;
        }

        // Caso Not Exists cria a tabela e inclui dados na tabela.

        Create.Table(_nomeDaTabela)
            .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
            .WithColumn("Description").AsString(100).Nullable();

        // Rows are seeded only on the creation path, and an existing table keeps its rows as they
        // are.
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Informado" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Em Aberto" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Processada" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 3, Description = "Cancelada" });
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
