/*
 * Fills SequencialApiPagamentoOnline from IV_IB_ContratoDePagamento with a single raw SQL
 * statement. It writes one row for each distinct pair of API key and bank code.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250311120059, TransactionBehavior.Default, description: "Migra dados da tabela IV_IB_ContratoDePagamento para a Tabela [SequencialApiPagamentoOnline]")]
    public class _20250311120059_Migra_Dados_Da_SequencialPagamentoOnline_do_ContratoDePagamento_para_Tabela_SequencialApiPagamentoOnline : Migration
    {
        private static readonly string NomeDaTabela = "SequencialApiPagamentoOnline".PrefixoDeTabela();

        public override void Down()
        {

        }

        public override void Up()
        {
            // Only contracts with a positive sequence and a non-null key are read.
            // ChaveAutenticacao1Api is cast to VARCHAR(4000) in both SELECT and GROUP BY so the
            // grouping key and the inserted value match. For example, two contracts that share a
            // key and bank, with sequences 5 and 9, yield one row with Sequencial 9. A contract
            // with sequence 0 is skipped.
            string migrateDataSql = @$"INSERT INTO ""{NomeDaTabela}"" (""ChaveApi"", ""Banco"", ""Sequencial"")
                            SELECT 
                                CAST(""ChaveAutenticacao1Api"" AS VARCHAR(4000)), 
                                ""CodigoDoBanco"",  
                                MAX(""SequencialPagamentoOnline"") 
                            FROM ""IV_IB_ContratoDePagamento""  
                            WHERE ""SequencialPagamentoOnline"" > 0 
                                AND ""ChaveAutenticacao1Api"" IS NOT NULL
                            GROUP BY 
                                CAST(""ChaveAutenticacao1Api"" AS VARCHAR(4000)), 
                                ""CodigoDoBanco""";

            // Codigo is not listed in the INSERT, so the identity column numbers the new rows.
            Execute.Sql(migrateDataSql);
        }
    }
}
