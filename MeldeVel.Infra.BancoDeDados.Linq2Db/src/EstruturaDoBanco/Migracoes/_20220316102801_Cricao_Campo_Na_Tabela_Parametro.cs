/*
 * Adds a nullable boolean column ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto to the
 * Parametro table with a false default suited to each database. Rollback removes the column only
 * when it is present.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220316102801, "Criação do Campo [NaoGerarPagamentoParaFornecedorComCredito] na Tabela Parametro")]
    public class _20220316102801_Cricao_Campo_Na_Tabela_Parametro : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // HANA gets the raw SQL literal false, and other databases get 0.
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto")
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue)
                .Nullable();
        }

        public override void Down()
        {
            // The existence check lets Down finish without error when the column is already gone,
            // instead of failing on a missing column.
            if (Schema.Table(_nomeDaTabela).Column("ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto").Exists())
            {
                Delete.Column("ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto").FromTable(_nomeDaTabela);
            }
        }
    }
}
