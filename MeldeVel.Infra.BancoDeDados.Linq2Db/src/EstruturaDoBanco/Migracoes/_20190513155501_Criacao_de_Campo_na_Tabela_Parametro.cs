/*
 * Adds the nullable column PagamentoParcialDescontoPorInstrucao to the prefixed Parametro table.
 * The default value depends on whether the connection is HANA, and Down drops the column.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190513155501, "Criação do Campo [PagamentoParcialDescontoPorInstrucao] na tabela Parametro")]
    public class _20190513155501_Criacao_de_Campo_na_Tabela_Parametro : Migration
    {
        private readonly string _nomeDaTabela = "Parametro".PrefixoDeTabela();

        public override void Up()
        {
            var tiposDeConexaoComBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            // On HANA the default is the raw literal false, and on any other database it is the
            // integer 0. The cast to object lets both branches of the conditional share one type.
            var defaultValue = tiposDeConexaoComBancoDeDados.EhHana ? FluentMigrator.RawSql.Insert("false") : (object)0;

            // AsBool receives the HANA flag from the same resolved connection-type service that
            // chose the default.
            Create.Column("PagamentoParcialDescontoPorInstrucao").OnTable(_nomeDaTabela).AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable().WithDefaultValue(defaultValue);
        }

        public override void Down()
        {
            Delete.Column("PagamentoParcialDescontoPorInstrucao").FromTable(_nomeDaTabela);
        }
    }
}
