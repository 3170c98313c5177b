/*
 * Creates the prefixed ContratoBancarioQuery table and drops it on rollback. Up resolves the
 * connection types first, so the Habilitada column and its default follow whether the target is
 * HANA.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using Dominio.ContextoDaAplicacao;
    using FluentMigrator;
    using FluentMigrator.Builders.Create.Table;
    using FluentMigrator.Builders.Delete;

    [Migration(20191211145201, "Criação da Tabela ContratoBancarioQuery")]
    public class _20191211145201_Criacao_da_Tabela_ContratoBancarioQuery : Migration
    {
        /// <summary>
        /// The prefixed name is computed once and shared by Up and Down, so both act on the same
        /// table.
        /// </summary>
        readonly string _nomeDaTabela = "ContratoBancarioQuery".PrefixoDaCobranca();

        public override void Up()
        {
            var tiposDeConexao = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // On HANA the default is written as the raw SQL literal true; on other databases the
            // integer 1 is used instead.
            object defaultValue = tiposDeConexao.EhHana ? RawSql.Insert("true") : 1;

            Create
                .Table(_nomeDaTabela)
                    .WithColumn("Codigo").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Codigo").Identity()
                    .WithColumn("ContratoCodigo").AsInt32().Nullable()
                    .WithColumn("NomeDataSource").AsString(50).Nullable()
                    .WithColumn("Query").AsString(8000).Nullable()
                    .WithColumn("Habilitada").AsBool(tiposDeConexao.EhHana).WithDefaultValue(defaultValue);
        }

        public override void Down()
        {
            // Dropping the table removes its rows as well as its columns.
            Delete.Table(_nomeDaTabela);
        }
    }
}
