/*
 * Adds a boolean PermitirImportarArquivosComMesmoNome column with a default of false to the
 * ContratoDePagamento table and drops it on rollback. The form of the default depends on whether
 * the connection is HANA.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220121093255L, "Criação de campo [PermitirImportarArquivosComMesmoNome] na Tabela ContratoDePagamento")]
    public class _20220121093255_Criacao_Campo_Na_Tabela_ContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        public override void Up()
        {
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados =
                PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // On HANA the default is the raw SQL literal false; on other engines it is the integer
            // 0.
            object valorPadrao = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            // AsBool is given the same EhHana flag that was used to choose the default.
            Create.Column("PermitirImportarArquivosComMesmoNome").OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexaoComBancoDeDados.EhHana).WithDefaultValue(valorPadrao);
        }

        public override void Down()
        {
            Delete.Column("PermitirImportarArquivosComMesmoNome").FromTable(_nomeDaTabela);
        }
    }
}
