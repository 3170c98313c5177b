using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card movement import table (one row per card file or web-service read) on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220024, "Criação da tabela IV_IB_ImportacaoDeMovimentoDeCartao")]
public class _20261213220024_Criacao_da_Tabela_ImportacaoDeMovimentoDeCartao : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ImportacaoDeMovimentoDeCartao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ConsolidadorCodigo").AsString(254).Nullable()
            .WithColumn("NomeDoArquivo").AsString(254).Nullable()
            .WithColumn("LayoutDoArquivo").AsString(254).Nullable()
            .WithColumn("DataDoArquivo").AsDateTime().Nullable()
            .WithColumn("DataDeCriacao").AsDateTime().Nullable()
            .WithColumn("UsuarioDoProcesso").AsString(254).Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("TipoDeConciliacao").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
