/*
 * Creates the prefixed VisaoFluxo table with an identity integer key and these nullable columns:
 * one 100-character description, five integer columns, two date-time columns and ten boolean
 * columns. Up resolves the connection-type configuration first because one boolean column's
 * definition depends on it, and Down drops the whole table along with its rows.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211229094001, "Criação da Tabela VisaoFluxo")]
public class _20211229094001_Criacao_Da_Tabela_VisaoFluxo : Migration
{
    private readonly string _nomeDaTabela = "VisaoFluxo".PrefixoDeTabela();

    public override void Up()
    {
        var configuracaoDoBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
        
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
            .WithColumn("Descricao").AsString(100).Nullable()
            .WithColumn("Inativo").AsBool(configuracaoDoBancoDeDados.EhHana).Nullable()
            .WithColumn("TipoAnalise").AsInt32().Nullable()
            .WithColumn("TipoIntervalo").AsInt32().Nullable()
            .WithColumn("PeriodoInicio").AsDateTime().Nullable()
            .WithColumn("PeriodoFinal").AsDateTime().Nullable()
            .WithColumn("TipoFluxo").AsInt32().Nullable()
            .WithColumn("TipoMovimentoFluxo").AsInt32().Nullable()
            .WithColumn("FiltraFilial").AsBool(false).Nullable()
            .WithColumn("ConsideraContaCaixa").AsInt32().Nullable()
            .WithColumn("AgrupaFluxoPor").AsBool(false).Nullable()
            .WithColumn("RestringirUsuario").AsBool(false).Nullable()
            .WithColumn("FiltrarPorContaCaixa").AsBool(false).Nullable()
            .WithColumn("FiltrarPorCategoriaFinanceira").AsBool(false).Nullable()
            .WithColumn("FiltrarPorItensFluxoDeCaixa").AsBool(false).Nullable()
            .WithColumn("FiltrarPorStatusDoBoleto").AsBool(false).Nullable()
            .WithColumn("FiltrarPorSituacaoBoleto").AsBool(false).Nullable()
            .WithColumn("FiltrarPorProjeto").AsBool(false).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}
