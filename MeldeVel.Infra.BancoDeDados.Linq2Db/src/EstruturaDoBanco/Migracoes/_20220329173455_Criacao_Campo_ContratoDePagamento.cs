/*
 * Leaves ContratoDePagamento with a boolean column AnexarComprovanteContaAPagar defaulting to
 * false, after first dropping any column spelled AnexarComprovanteContaAPaga.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220329173455, "Criação de Campos [AnexarComprovanteContaAPagar] no Contrato de Pagamento")]
    public class _20220329173455_Criacao_Campo_ContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            // The check lets Up run on databases with or without the shorter-named column. Its
            // values are discarded, not copied into the new one.
            if (Schema.Table(_nomeDaTabelaDeContratoDePagamento).Column("AnexarComprovanteContaAPaga").Exists())
                Delete.Column("AnexarComprovanteContaAPaga").FromTable(_nomeDaTabelaDeContratoDePagamento);

            // Unlike the other boolean columns in this set, no Nullable call follows the default
            // here.
            Alter.Table(_nomeDaTabelaDeContratoDePagamento)
                .AddColumn("AnexarComprovanteContaAPagar")
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue);
        }

        /// <summary>
        /// Rollback removes only the new column and does not recreate the dropped one.
        /// </summary>
        public override void Down() => Delete.Column("AnexarComprovanteContaAPagar").FromTable(_nomeDaTabelaDeContratoDePagamento);
    }
}
