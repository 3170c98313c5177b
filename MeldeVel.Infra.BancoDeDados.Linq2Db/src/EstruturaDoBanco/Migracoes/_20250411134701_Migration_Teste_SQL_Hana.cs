/*
 * Creates a test table whose column types and defaults depend on whether the connection is HANA or
 * not. Up resolves the connection-type service, then chooses the Ativo default and the Texto type
 * from its EhHana flag. Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250411134701, TransactionBehavior.Default, description: "Teste SQL Hana")]
    public class _20250411134701_Migration_Teste_SQL_Hana : Migration
    {
        private const string NomeDaTabela = "IV_IB_TabelaTeste";

        public override void Up()
        {
            // Resolved at run time from the migration instance, because the choices below need the
            // database type before the table is defined.
            var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // On HANA the default is the raw SQL literal false, written unquoted. On other
            // databases it is the integer 0.
            object defaultValue = tiposDeConexaoComBancoDeDados.EhHana ? FluentMigrator.RawSql.Insert("false") : 0;
            // The unbounded Unicode text type: NCLOB on HANA, nvarchar(MAX) elsewhere.
            var textoTypeSyntax = tiposDeConexaoComBancoDeDados.EhHana ? "NCLOB" : "nvarchar(MAX)";

            // The table name is a fixed literal and does not go through PrefixoDeTabela.
            Create.Table(NomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_IV_IB_TabelaTeste_Id").Identity()
                .WithColumn("Nome").AsString(100).Nullable()
                .WithColumn("Ativo").AsBool(tiposDeConexaoComBancoDeDados.EhHana).WithDefaultValue(defaultValue).Nullable()
                .WithColumn("Data").AsDateTime().Nullable()
                .WithColumn("Valor").AsDecimal(18, 2).Nullable()
                .WithColumn("Texto").AsCustom(textoTypeSyntax).Nullable()
                .WithColumn("Data2").AsDateTime2().Nullable();
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabela);
        }
    }
}
