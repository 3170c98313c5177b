/*
 * Adds a nullable boolean column NaoGerarPagamentoParaFornecedorComCredito to the Parametro table,
 * as named by PrefixoDeTabela, with a false default in a form each database accepts, and drops it
 * on rollback.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220310104101, "Criação do Campo [NaoGerarPagamentoParaFornecedorComCredito] na Tabela Parametro")]
    public class _20220310104101_Criacao_Campo_Na_Tabela_Parametro : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // On HANA the default is the raw SQL token false, inserted unquoted. On other
            // databases it is the number 0, and AsBool receives the same HANA flag.
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("NaoGerarPagamentoParaFornecedorComCredito")
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue)
                .Nullable();
        }

        public override void Down() => Delete.Column("NaoGerarPagamentoParaFornecedorComCredito").FromTable(_nomeDaTabela);
    }
}
