/*
 * Adds one table, keyed by an Id that the database generates, and drops it on rollback. Up and
 * Down both look the table up first, so neither fails when the table is already in the state it
 * wants.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card contract statement-type table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220028, "Criação da tabela IV_IB_TiposDeExtratoDoContrato")]
public class _20261213220028_Criacao_da_Tabela_TiposDeExtratoDoContrato : Migration
{
    /// <summary>
    /// Built once per instance from the shared prefix helper. The existence checks, the create, the
    /// drop and the key name all reuse it, so they always refer to the same table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeExtratoDoContrato");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ContratoCodigo").AsInt32().Nullable()
            .WithColumn("Codigo").AsString(254).Nullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("Tipo").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
