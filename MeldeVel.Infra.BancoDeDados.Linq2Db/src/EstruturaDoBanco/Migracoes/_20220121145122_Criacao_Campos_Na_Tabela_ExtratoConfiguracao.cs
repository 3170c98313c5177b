/*
 * Adds the boolean column PermitirImportarArquivosComMesmoNome, defaulting to false, to
 * ExtratoConfiguracao and drops it on rollback. Both the default and the AsBool call depend on
 * whether the current connection is HANA.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220121145122L, "Criação do Campo [PermitirImportarArquivosComMesmoNome] na tabela ExtratoConfiguracao")]
    public class _20220121145122_Criacao_Campos_Na_Tabela_ExtratoConfiguracao : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

        public override void Up()
        {
            // The connection type is resolved at run time, inside Up, through the migration's own
            // dependency helper.
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados =
                PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // HANA gets the raw SQL literal false as the default; any other engine gets 0.
            object valorPadrao = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column("PermitirImportarArquivosComMesmoNome").OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexaoComBancoDeDados.EhHana).WithDefaultValue(valorPadrao);
        }

        public override void Down()
        {
            Delete.Column("PermitirImportarArquivosComMesmoNome").FromTable(_nomeDaTabela);
        }
    }
}
