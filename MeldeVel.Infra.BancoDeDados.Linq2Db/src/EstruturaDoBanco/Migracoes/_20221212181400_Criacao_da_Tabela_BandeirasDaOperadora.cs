using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card operator brand table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity.
/// </summary>
[Migration(20221212181400, "Criação da tabela IV_IB_BandeirasDaOperadora")]
public class _20221212181400_Criacao_da_Tabela_BandeirasDaOperadora : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BandeirasDaOperadora");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ConsolidadorCodigo").AsString(100).Nullable()
            .WithColumn("OperadoraCodigo").AsString(100).Nullable()
            .WithColumn("Codigo").AsString(100).Nullable()
            .WithColumn("Descricao").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
