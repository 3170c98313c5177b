/*
 * Creates the ConvenioAdministracaoDeCreditoLayout table, named through PrefixoDeTabela, with an
 * identity key, a ConvenioCodigo column and nullable layout fields, and drops it on rollback. Like
 * the ConvenioAdministracaoDeCredito table, it resolves ITiposDeConexaoComBancoDeDados so that the
 * Ativo column's boolean type follows EhHana.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160002, TransactionBehavior.Default, "Criação da Tabela ConvenioAdministracaoDeCreditoLayout")]
    public class _20230606160002_Criacao_Da_Tabela_ConvenioAdministracaoDeCreditoLayout : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCreditoLayout");

        public override void Up()
        {
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
                .WithColumn("ConvenioCodigo").AsInt32()
                .WithColumn("Ativo").AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable()
                .WithColumn("Layout").AsString(100).Nullable()
                .WithColumn("Descricao").AsString(300).Nullable()
                .WithColumn("TipoMovimento").AsInt32().Nullable()
                .WithColumn("TipoPeriodo").AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
