/*
 * Adds a nullable boolean column SuprimirNivelConta to the VisaoFluxo table, as named by
 * PrefixoDeTabela, with a false default chosen per database kind, and drops it on rollback.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220218151101, "Criação do Campo [SuprimirNivelConta] na Tabela VisaoFluxo")]
    public class _20220218151101_Criacao_Campo_Na_Tabela_VisaoFluxo : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VisaoFluxo");

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // HANA gets the literal false as raw SQL, so it lands unquoted in the DDL instead of
            // as a string. Every other database gets the integer 0.
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("SuprimirNivelConta")
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue)
                .Nullable();
        }

        public override void Down() => Delete.Column("SuprimirNivelConta").FromTable(_nomeDaTabela);
    }
}
