/*
 * Adds one table of account balances and drops it on rollback when present. Each row is keyed by a
 * generated Id and carries a VisaoFluxoId column with no declared foreign key.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the cash-flow view's cash-account table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220032, "Criação da tabela IV_IB_VisaoFluxoContaCaixa")]
public class _20261213220032_Criacao_da_Tabela_VisaoFluxoContaCaixa : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VisaoFluxoContaCaixa");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("VisaoFluxoId").AsInt32().Nullable()
            .WithColumn("ContaContabil").AsString(254).Nullable()
            .WithColumn("ContaContabilNome").AsString(254).Nullable()
            .WithColumn("SaldoConta").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
