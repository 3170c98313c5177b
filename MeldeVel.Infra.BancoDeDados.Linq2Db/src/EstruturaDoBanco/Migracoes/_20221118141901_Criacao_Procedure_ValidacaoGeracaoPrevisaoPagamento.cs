/*
 * Creates the prefixed ValidacaoGeracaoPrevisaoPagamento stored procedure on whichever engine the
 * migration runs against, SQL Server or HANA, and Down drops it. Each script carries the
 * placeholder nomeDaProcedure, which Up swaps for the prefixed name before running it. Both
 * procedure bodies take a document type and entry, build a query that selects one blank string in
 * a column named Mensagem, and run it dynamically, so callers get a single row.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221118141901, "Recriação da procedure [ValidacaoGeracaoPrevisaoPagamento]")]
public class _20221118141901_Criacao_Procedure_ValidacaoGeracaoPrevisaoPagamento : Migration
{
    /// <summary>
    /// Static, so Up and Down use the same prefixed name, built once for the type.
    /// </summary>
    public static readonly string ProcedureNome = "ValidacaoGeracaoPrevisaoPagamento".PrefixoDeTabela();

    public override void Up()
    {
        // Replace swaps every occurrence of the placeholder, so the word must appear in the script
        // only where the procedure name belongs.
        var scriptHana = ObterScriptHana().Replace("nomeDaProcedure", ProcedureNome);
        var scriptSql = ObterScriptSql().Replace("nomeDaProcedure", ProcedureNome);

        // IfDatabase scopes each statement to one engine, so only the script matching the current
        // database runs.
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(scriptSql);
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(scriptHana);
    }

    private string ObterScriptHana()
    {
        // The C# doubled quotes become single double quotes, so the dynamic query is Select ' ' as
        // "Mensagem" FROM dummy, which reads HANA's one-row dummy table. SQL SECURITY INVOKER runs
        // it with the caller's privileges.
        return @"
                            -- =============================================
                            --Author:		Carlos Modelo
                            -- Create date: 18 / 11 / 2022
                            -- Description: Executa validações no processamento de geração de previsão de pagamento
                            -- =============================================

                            CREATE PROCEDURE ""nomeDaProcedure"" 
                                            (in pDocType nvarchar(50),
                                            in pDocEntry int
                                            )

                                        LANGUAGE SQLSCRIPT
                                        SQL SECURITY INVOKER
                                            AS
                                        BEGIN

                                            Declare query nvarchar(1000);

                                        query:= 'Select '' '' as ""Mensagem"" FROM dummy ';

                                        EXECUTE IMMEDIATE query;

                                        END; ";
    }

    private string ObterScriptSql()
    {
        // The procedure is created under the dbo schema. print writes the query text to the
        // message output, and exec then returns one row whose Mensagem holds a single space.
        return @"-- =============================================
                               --Author:		Carlos Modelo
                               -- Create date: 18 / 11 / 2022
                               -- Description: Executa validações no processamento de geração de previsão de pagamento
                                -- =============================================
                                CREATE PROCEDURE [dbo].[nomeDaProcedure]
                                @pDocType nvarchar(50),
                                @pDocEntry int

                                AS
                                BEGIN
	                                
                                Declare @query nvarchar(max)

                                Set @query = '
                                Select '' '' as Mensagem '
	                                
	                                
		                                
                                print @query
                                exec (@query)

                                END";
    }

    public override void Down()
    {
        // The OBJECT_ID check with type P makes the drop a no-op when no such procedure exists.
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(
            $@"
            IF OBJECT_ID(N'dbo.{ProcedureNome}', N'P') IS NOT NULL
                DROP PROCEDURE [dbo].[{ProcedureNome}];
            ");

        // On HANA the DROP has no existence guard, so the procedure must exist when Down runs.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(
            $@"
            DROP PROCEDURE ""{ProcedureNome}"";
            ");
    }
}
