/*
 * Creates, and on rollback drops, a table of payment history rows tied to a score code. Each row
 * holds a type, an identifier and one nullable decimal amount for each operation category column.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250610085910, "Criação tabela IV_IB_AdministracaoCreditoScoreHistoricoDePagamento")]
public class _20250610085910_Criacao_Da_Tabela_De_AdministracaoCreditoScoreHistoricoDePagamento : Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoCreditoScoreHistoricoDePagamento");
    public override void Up()
    {
            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
                .WithColumn("ScoreCodigo").AsInt32().Nullable()
                .WithColumn("Identificador").AsInt32().Nullable()
                .WithColumn("Tipo").AsString(100).Nullable()
                .WithColumn("Emprestimos").AsDecimal().Nullable()
                .WithColumn("Financiamentos").AsDecimal().Nullable()
                .WithColumn("CartoesDeCredito").AsDecimal().Nullable()
                .WithColumn("ContasDeConsumo").AsDecimal().Nullable()
                .WithColumn("Consorcio").AsDecimal().Nullable()
                .WithColumn("OutrasOperacoes").AsDecimal().Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
