/*
 * Creates, and on rollback drops, a table in which each row ties a score code to one company's
 * document, name, status, location, negative flag and participant totals. Up and Down both read
 * the table name set once in the field initializer, so they always address the same table.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250206083150, "Criação tabela IV_IB_AdministracaoCreditoScoreParticipacoes")]
public class _20250206083150_Criacao_Da_Tabela_De_AdministracaoCreditoScoreParticipacoes : Migration
{
    /// <summary>
    /// The primary key name in Up is built from this value: a table named T gets the constraint
    /// PK_T_Id.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreParticipacoes");
    public override void Up()
    {
            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
                .WithColumn("ScoreCodigo").AsInt32().Nullable()
                .WithColumn("Documento").AsString(20).Nullable()
                .WithColumn("NomeDaParticipacao").AsString(500).Nullable()
                .WithColumn("StatusDaEmpresa").AsString(100).Nullable()
                .WithColumn("CodigoDaPracaDaEmpresa").AsString(100).Nullable()
                .WithColumn("IndicatorDeNegativo").AsBool().Nullable()
                .WithColumn("DataDeAtualizacao").AsDateTime().Nullable()
                .WithColumn("PercentualTotalDosParticipantes").AsDecimal().Nullable()
                .WithColumn("NumeroDeParticipantes").AsInt32().Nullable()
                .WithColumn("CidadeDaEmpresa").AsString(100).Nullable()
                .WithColumn("EstadoDaEmpresa").AsString(100).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
