/*
 * Adds a nullable boolean column NaoPermitirAlterarMultasJuros to the Parametro table, as named by
 * PrefixoDeTabela, with a false default, and drops it on rollback.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220328170301, "Criação do Campo [NaoPermitirAlterarMultasJuros] na Tabela Parametro")]
    public class _20220328170301_Cricao_Campo_Na_Tabela_Parametro : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

        public override void Up()
        {
            // The connection types are resolved at run time, so the DDL emitted depends on which
            // database the migration runs against.
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // HANA takes the raw SQL literal false, and other databases take the number 0.
            var defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("NaoPermitirAlterarMultasJuros")
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexao.EhHana)
                .WithDefaultValue(defaultValue)
                .Nullable();
        }

        public override void Down() => Delete.Column("NaoPermitirAlterarMultasJuros").FromTable(_nomeDaTabela);
    }
}
