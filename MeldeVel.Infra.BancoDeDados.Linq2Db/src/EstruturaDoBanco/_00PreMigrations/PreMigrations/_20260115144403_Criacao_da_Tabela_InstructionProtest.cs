/*
 * A FluentMigrator migration that leaves the InstructionProtest table with six columns, whether or
 * not the table already exists. Up creates the whole table when it is absent. When the table is
 * present, Up asks for each column in turn through CriarCampoSeNaoExiste. Down drops the table if
 * it is there.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, so this one runs just before the
/// partner-table migration, which uses the next number.
/// </summary>
[Migration(20260115144403, "Criação da tabela IV_IB_InstructionProtest")]
public class _20260115144403_Criacao_da_Tabela_InstructionProtest : Migration
{
    /// <summary>
    /// The table name is built once by PrefixoDeTabela, so the existence checks, the primary key
    /// name and Delete all use the same string.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados
        .PrefixoDeTabela("InstructionProtest");

    public override void Up()
    {
        // This branch lets Up run against a database that already has the table; whenever
        // CriarCampoSeNaoExiste returns null, the ?. skips that column's type and constraints.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")
                ?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")
                ?.AsString(100).Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Days")
                ?.AsInt32().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ProtestInBusinessDays")
                ?.AsBoolean().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "MessageProtest")
                ?.AsBoolean().Nullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "NaoProtesta")
                ?.AsBoolean().Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable()
                .WithColumn("Description").AsString(100).Nullable()
                .WithColumn("Days").AsInt32().Nullable()
                .WithColumn("ProtestInBusinessDays").AsBoolean().Nullable()
                .WithColumn("MessageProtest").AsBoolean().Nullable()
                .WithColumn("NaoProtesta").AsBoolean().Nullable();
        }
    }

    public override void Down()
    {
        // Checking existence first keeps Down from failing when the table is already gone.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
