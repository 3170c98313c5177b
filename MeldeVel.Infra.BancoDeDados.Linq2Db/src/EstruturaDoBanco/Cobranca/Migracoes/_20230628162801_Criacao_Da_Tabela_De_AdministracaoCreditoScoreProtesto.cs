/*
 * Creates a protest table linked to score records by a required ScoreCodigo integer, with optional
 * Data, Uf, Cidade, Cartorio and Valor columns; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230628162801, "Criação tabela IV_IB_AdministracaoCreditoScoreProtesto")]
public class _20230628162801_Criacao_Da_Tabela_De_AdministracaoCreditoScoreProtesto : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreProtesto");

    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().NotNullable()
            .WithColumn("Data").AsDateTime().Nullable()
            .WithColumn("Uf").AsString(10).Nullable()
            .WithColumn("Cidade").AsString(50).Nullable()
            .WithColumn("Cartorio").AsString(200).Nullable()
            .WithColumn("Valor").AsDecimal(18, 2).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
