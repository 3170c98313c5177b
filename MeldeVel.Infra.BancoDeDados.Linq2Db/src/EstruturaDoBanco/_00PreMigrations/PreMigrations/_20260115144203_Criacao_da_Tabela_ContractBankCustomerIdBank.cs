/*
 * Defines a FluentMigrator migration that brings the ContractBankCustomerIdBank table to a fixed
 * shape: an identity integer Id key plus eleven nullable data columns. Up branches on whether the
 * table already exists. If it does, each column goes through the CriarCampoSeNaoExiste helper one
 * at a time; if not, the whole table is created in one fluent chain. Down removes the table when
 * present. Both branches declare the same columns, types and lengths, so a change to one must be
 * repeated in the other.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// The version number sets this migration's place in FluentMigrator's ordering, one step before the
/// ContractBankData migration, and FluentMigrator records it so that Up runs once per database.
/// </summary>
[Migration(20260115144203, "Criação da tabela IV_IB_ContractBankCustomerIdBank")]
public class _20260115144203_Criacao_da_Tabela_ContractBankCustomerIdBank : Migration
{
    /// <summary>
    /// Resolved once per instance through the shared prefix helper, so the table, its primary key
    /// constraint name and the Down step all use the same string.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankCustomerIdBank");

    public override void Up()
    {
        // The existence check lets this run against a database where the table was created by
        // other means, instead of issuing CREATE TABLE on it again.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Because of the null-conditional call, the type, key and identity settings are
            // applied only when the helper returns a builder; on a null return the whole chain is
            // skipped.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBank")?.AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardCode")?.AsString(15).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardName")?.AsString(100).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CustomerIdEmp")?.AsString(50).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CustomerIdBank")?.AsString(50).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DateOfInclusion")?.AsDateTime().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Excluded")?.AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DateOfExclusion")?.AsDateTime().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Uf")?.AsString(4).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "RecorrenciaId")?.AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "RecorrenciaStatus")?.AsInt32().Nullable();
        }
        else
        {
            // On a fresh database the table is built in one statement, with the key constraint
            // named PK_ plus the resolved table name plus _Id.
            Create
                .Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable()
                .WithColumn("ContractBank").AsInt32().Nullable()
                .WithColumn("CardCode").AsString(15).Nullable()
                .WithColumn("CardName").AsString(100).Nullable()
                .WithColumn("CustomerIdEmp").AsString(50).Nullable()
                .WithColumn("CustomerIdBank").AsString(50).Nullable()
                .WithColumn("DateOfInclusion").AsDateTime().Nullable()
                .WithColumn("Excluded").AsBoolean().Nullable()
                .WithColumn("DateOfExclusion").AsDateTime().Nullable()
                .WithColumn("Uf").AsString(4).Nullable()
                .WithColumn("RecorrenciaId").AsString(200).Nullable()
                .WithColumn("RecorrenciaStatus").AsInt32().Nullable();
        }
    }

    public override void Down()
    {
        // The guard makes rollback do nothing when the table is absent. When it is present, the
        // entire table is dropped, whichever branch of Up ran.
        if (Schema.Table(_nomeDaTabela).Exists()) Delete.Table(_nomeDaTabela);
    }
}
