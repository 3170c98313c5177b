/*
 * Adds the nullable boolean column SequenciaDiariaDoArquivoPorConvenio to the payment contract
 * table, choosing its default by database type, and Down drops it.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using Dominio.ContextoDaAplicacao;

    using BancoDeDados;

    using FluentMigrator;

    [Migration(20161019093001, "Criação do campo [SequenciaDiariaDoArquivoPorConvenio] na Tabela de Contrato bancario de Pagamento")]
    public class _20161019093001_Criacao_Campo_Tabela_ContratoBancarioDePagamento : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        #region Overrides of Migration

        public override void Up()
        {
            // Resolves the connection type at run time so the column definition can differ between
            // Hana and other databases.
            var conexaoDoBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // Hana gets the literal false as raw SQL; any other database gets the number 0.
            var defaultValue = (conexaoDoBancoDeDados.EhHana ? FluentMigrator.RawSql.Insert("false") : (object)0);

            Alter.Table(_nomeDaTabela).AddColumn("SequenciaDiariaDoArquivoPorConvenio").AsBool(conexaoDoBancoDeDados.EhHana).Nullable().WithDefaultValue(defaultValue);
        }

        public override void Down()
        {
            Delete.Column("SequenciaDiariaDoArquivoPorConvenio").FromTable(_nomeDaTabela);
        }

        #endregion
    }
}
