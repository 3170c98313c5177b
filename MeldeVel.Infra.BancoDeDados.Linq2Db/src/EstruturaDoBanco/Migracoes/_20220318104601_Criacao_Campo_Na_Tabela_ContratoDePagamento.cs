/*
 * Adds a nullable boolean column ContratoPadraoDaFilial to the ContratoDePagamento table, as named
 * by PrefixoDeTabela, defaulting to false, and drops it on rollback.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220318104601, "Criação do Campo [ContratoPadraoDaFilial] na Tabela ContratoDePagamento")]
    public class _20220318104601_Criacao_Campo_Na_Tabela_ContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // The default is built per database: the unquoted raw SQL false on HANA and the
            // integer 0 elsewhere. AsBool is told whether the target is HANA.
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("ContratoPadraoDaFilial")
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue)
                .Nullable();
        }

        /// <summary>
        /// Dropping the column discards every stored flag.
        /// </summary>
        public override void Down() => Delete.Column("ContratoPadraoDaFilial").FromTable(_nomeDaTabela);
    }
}
