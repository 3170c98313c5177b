/*
 * Adds the nullable boolean column ProcessaRetornoPeloServico to the prefixed ContratoDePagamento
 * table, and drops it again on rollback. The column type depends on the engine flag, which Up
 * resolves from the dependency helper before it alters the table.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180201163818L, "Criacao do Campo [ProcessaRetornoPeloServico] na TabelaContratoDePagamento")]
    public class _20180201163818_Criacao_de_Campo_na_Tabela_ContratoDePagamento : Migration
    {
        /// <summary>
        /// The prefix is applied when the migration is created, so Up and Down refer to the same
        /// physical table.
        /// </summary>
        readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
        public override void Up()
        {
            // Resolved inside Up, not in a field, so the connection type is read when the
            // migration runs.
            var itiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // Unlike the table migrations that pass false to AsBool, this one passes the resolved
            // EhHana value. Existing rows get null in the new column.
            Alter
                .Table(_nomeDaTabela)
                .AddColumn("ProcessaRetornoPeloServico")
                .AsBool(itiposDeConexaoComBancoDeDados.EhHana).Nullable();
        }

        public override void Down()
        {
            Delete.Column("ProcessaRetornoPeloServico").FromTable(_nomeDaTabela);
        }
    }
}
