/*
 * Adds the nullable boolean column ConcatenarCodigoHistoricoCategoriaLancamento to
 * ExtratoConfiguracao and drops it on rollback. Its default of false is written as a raw SQL
 * literal on HANA and as 0 elsewhere.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220126093601L, "Criacao de Campo [ConcatenarCodigoHistoricoCategoriaLancamento] na Tabela ExtratoConfiguracao")]
    public class _20220126093601_Criacao_do_Campo_Concatenar_Codigo_Historico_Categoria_Lancamento_na_Tabela_ExtratoConfiguracao :
        Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

        /// <summary>
        /// Down appears before Up in the class; the runner calls them by override, not by position.
        /// </summary>
        public override void Down()
        {
            Delete.Column("ConcatenarCodigoHistoricoCategoriaLancamento").FromTable(_nomeDaTabela);
        }

        public override void Up()
        {
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados =
                PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            object valorPadrao = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            // Unlike the PermitirImportarArquivosComMesmoNome columns, this one is also marked
            // Nullable, so an explicit null can be stored despite the default.
            Create.Column("ConcatenarCodigoHistoricoCategoriaLancamento").OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable().WithDefaultValue(valorPadrao);
        }
    }
}
