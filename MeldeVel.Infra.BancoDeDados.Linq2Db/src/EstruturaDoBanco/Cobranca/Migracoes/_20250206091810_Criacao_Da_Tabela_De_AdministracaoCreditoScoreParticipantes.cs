/*
 * Creates, and on rollback drops, a table of participant rows under a score code. Each row names
 * both the participation and the participant by document and name, with a type, a percentage, a
 * status and a negative flag. Only Codigo is required, and it is an auto-incremented identity, so
 * inserts leave it unset.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250206091810, "Criação tabela IV_IB_AdministracaoCreditoScoreParticipantes")]
public class _20250206091810_Criacao_Da_Tabela_De_AdministracaoCreditoScoreParticipantes : Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreParticipantes");
    public override void Up()
    {
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("DocumentoDaParticipacao").AsString(20).Nullable()
            .WithColumn("NomeDaParticipacao").AsString(500).Nullable()
            .WithColumn("DocumentoDoParticipante").AsString(20).Nullable()
            .WithColumn("NomeDoParticipante").AsString(500).Nullable()
            .WithColumn("TipoDoParticipante").AsString(100).Nullable()
            .WithColumn("PercentualDeParticipacaoDoParticipante").AsDecimal().Nullable()
            .WithColumn("IndicatorDeNegativo").AsBool().Nullable()
            .WithColumn("StatusDoParticipante").AsString(100).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
