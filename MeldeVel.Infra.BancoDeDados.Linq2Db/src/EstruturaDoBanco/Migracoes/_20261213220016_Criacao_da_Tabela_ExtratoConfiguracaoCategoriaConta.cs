/*
 * Creates, on a database that lacks it, a table that maps a category to accounts. It has an
 * identity key, the category link, agency and bank account, ledger and transitional accounts,
 * project and five dimensions, all nullable. Up and Down read the same prefixed name from one
 * field; Up leaves an existing table as it is, and Down drops the table only when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the bank-statement configuration category account table on a fresh company database,
/// with the columns of its entity (no migration creates it).
/// </summary>
[Migration(20261213220016, "Criação da tabela IV_IB_ExtratoConfiguracaoCategoriaConta")]
public class _20261213220016_Criacao_da_Tabela_ExtratoConfiguracaoCategoriaConta : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoCategoriaConta");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only Id is required, and the database generates it; every text column takes up to 254
        // characters.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("CategoriaId").AsInt32().Nullable()
            .WithColumn("Agencia").AsString(254).Nullable()
            .WithColumn("ContaBancaria").AsString(254).Nullable()
            .WithColumn("ContaContabil").AsString(254).Nullable()
            .WithColumn("ContaTransitoria").AsString(254).Nullable()
            .WithColumn("Projeto").AsString(254).Nullable()
            .WithColumn("Dimensao1").AsString(254).Nullable()
            .WithColumn("Dimensao2").AsString(254).Nullable()
            .WithColumn("Dimensao3").AsString(254).Nullable()
            .WithColumn("Dimensao4").AsString(254).Nullable()
            .WithColumn("Dimensao5").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
