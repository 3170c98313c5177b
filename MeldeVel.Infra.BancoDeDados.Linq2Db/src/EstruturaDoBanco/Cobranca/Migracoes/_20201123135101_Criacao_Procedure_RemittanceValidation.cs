/*
 * Creates a remittance validation stored procedure on SQL Server or HANA, whichever database the
 * migration runs against, and drops it on rollback. Each database has its own script text, and the
 * placeholder nomeDaProcedure is swapped for the prefixed ProcedureNome. Both versions take a
 * company database name and a remittance id, then build a dynamic query that returns one row with
 * a blank Mensagem column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201123135101, "Recriação da procedure [TransNotificationValidateMeldeVel]")]
    public class _20201123135101_Criacao_Procedure_RemittanceValidation : Migration
    {
        public static readonly string ProcedureNome = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("RemittanceValitation");

        public override void Up()
        {
            // Replace works on the finished script text, so every occurrence of nomeDaProcedure
            // becomes the real name. If the placeholder is renamed inside a script but not here,
            // it stays unreplaced.
            var existeProcedureSQLScript = ObterScriptHana().Replace("nomeDaProcedure", ProcedureNome);
            var existeProcedureSqlSevrer = ObterScriptSql().Replace("nomeDaProcedure", ProcedureNome);

            // IfDatabase runs each Execute.Sql only when the current processor matches, so only
            // the script for the active database is applied.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(existeProcedureSqlSevrer);
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(existeProcedureSQLScript);
        }

        private string ObterScriptHana()
        {
            // In this verbatim string, doubled double quotes become single ones, so HANA receives
            // a quoted identifier and keeps the name's case. The doubled single quotes inside the
            // query produce a literal one-space string.
            var existeProcedureSQLScript =
            $@"-- =============================================
                            --Author:		Fulano de Tal
                            -- Create date: 23 / 11 / 2020
                            -- Description: Executa validações no processamento de Remessa de Cobrança
                            -- =============================================

                            CREATE PROCEDURE ""nomeDaProcedure"" 
                                            (in pCompanyDb nvarchar(128),
                                            in pRemittanceId int
                                            )

                                        LANGUAGE SQLSCRIPT
                                        SQL SECURITY INVOKER
                                            AS
                                        BEGIN

                                            Declare query nvarchar(1000);

                                        query:= 'Select '' '' as ""Mensagem"" FROM dummy ';

                                        EXECUTE IMMEDIATE query;

                                        END; ";

            return existeProcedureSQLScript;
        }

        private string ObterScriptSql()
        {
            // This version prints the dynamic query before executing it, so its text appears in
            // the caller's message output.
            var existeProcedureSQLScript =
                $@"-- =============================================
                                --Author:		Fulano de Tal
                                -- Create date: 23 / 11 / 2020
                                -- Description: Executa validações no processamento de Remessa de Cobrança
                                -- =============================================
                                CREATE PROCEDURE [dbo].[nomeDaProcedure]
                                @pCompanyDb nvarchar(128),
                                @pRemittanceId int

                                AS
                                BEGIN
	                                
                                Declare @query nvarchar(max)

                                Set @query = '
                                Select '' '' as Mensagem '
	                                
	                                
		                                
                                print @query
                                exec (@query)

                                END";

            return existeProcedureSQLScript;
        }

        public override void Down()
        {
            // OBJECT_ID with type P guards the SQL Server drop, so rollback succeeds even when the
            // procedure is absent. The HANA drop below has no guard and expects the procedure to
            // exist.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql($@"
            IF OBJECT_ID(N'dbo.{ProcedureNome}', N'P') IS NOT NULL
                DROP PROCEDURE [dbo].[{ProcedureNome}];
        ");

            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql($@"
            DROP PROCEDURE ""{ProcedureNome}"";
        ");
        }
    }
}
