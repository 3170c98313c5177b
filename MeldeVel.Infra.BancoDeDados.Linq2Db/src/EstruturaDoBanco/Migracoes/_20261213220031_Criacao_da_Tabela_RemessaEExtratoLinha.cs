/*
 * Adds one table of sale lines and drops it on rollback. Each row is keyed by a generated Id, and
 * its RemessaId column has no declared foreign key. Up and Down each query the schema first, so Up
 * leaves an existing table as it is and Down does nothing when the table is absent.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the e-Extrato sales remittance line table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220031, "Criação da tabela IV_IB_RemessaEExtratoLinha")]
public class _20261213220031_Criacao_da_Tabela_RemessaEExtratoLinha : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RemessaEExtratoLinha");

    public override void Up()
    {
        // The lookup runs against the live database when Up is called. Returning here queues no
        // expression, so no column of an existing table is changed.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("Data").AsDateTime().Nullable()
            .WithColumn("Nsu").AsString(254).Nullable()
            .WithColumn("Autorizacao").AsString(254).Nullable()
            .WithColumn("NsuTef").AsString(254).Nullable()
            .WithColumn("Tid").AsString(254).Nullable()
            .WithColumn("Valor").AsDecimal(19, 6).Nullable()
            .WithColumn("Plano").AsInt32().Nullable()
            .WithColumn("Parcela").AsInt32().Nullable()
            .WithColumn("Rede").AsString(254).Nullable()
            .WithColumn("Bandeira").AsString(254).Nullable()
            .WithColumn("Loja").AsString(254).Nullable()
            .WithColumn("Estabelecimento").AsString(254).Nullable()
            .WithColumn("Cliente").AsString(254).Nullable()
            .WithColumn("Caixa").AsString(254).Nullable()
            .WithColumn("Produto").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
