using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the bank-statement configuration history ledger-account table on a fresh company
/// database, with the columns of its entity but ContaId, which a later migration adds (no migration
/// creates it).
/// </summary>
[Migration(20250227091129, "Criação da tabela IV_IB_ExtratoConfiguracaoHistoricoContaContabil")]
public class _20250227091129_Criacao_da_Tabela_ExtratoConfiguracaoHistoricoContaContabil : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoHistoricoContaContabil");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("CategoriaId").AsInt32().Nullable()
            .WithColumn("Historico").AsString(254).Nullable()
            .WithColumn("ContaContabil").AsString(254).Nullable()
            .WithColumn("ContaContabilDescricao").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
