/*
 * Rebuilds SequencialApiPagamentoOnline with a 2000-character Unicode ChaveApi and a Unicode
 * Banco. Up renames the current table to a Temp copy, creates the new table and copies the rows
 * back grouped by key and bank. It then drops the copy. Down runs the same rename, create, copy
 * and drop sequence to restore the earlier column types. In both directions Codigo is left out of
 * the copy, so identity values are renumbered.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250320102122, TransactionBehavior.Default, description: "Recriacação da Tabela [SequencialApiPagamentoOnline]")]
    public class _20250320102122_Criacao_Tabela_SequencialApiPagamentoOnline : Migration
    {
        private static readonly string NomeDaTabela = "SequencialApiPagamentoOnline".PrefixoDeTabela();

        /// <summary>
        /// Rebuilds the table as the creation migration left it (4000-character key), copying the
        /// sequences back.
        /// </summary>
        public override void Down()
        {
            // Rollback runs only when the table exists.
            if (Schema.Table(NomeDaTabela).Exists())
            {
                // The rename frees the table name for the new table while the old rows stay
                // readable.
                Rename.Table(NomeDaTabela).To(NomeDaTabela + "Temp");

                Create.Table(NomeDaTabela)
                  .WithColumn("Codigo").AsInt32().Identity().PrimaryKey("PK_" + NomeDaTabela + "_Codigo")
                  .WithColumn("ChaveApi").AsString(4000)
                  .WithColumn("Banco").AsAnsiString(5)
                  .WithColumn("Sequencial").AsInt32();

                // Copies rows one for one, with no grouping.
                Execute.Sql(@"INSERT INTO ""IV_IB_SequencialApiPagamentoOnline"" (""ChaveApi"", ""Banco"", ""Sequencial"")
                           SELECT ""ChaveApi"", ""Banco"", ""Sequencial"" FROM ""IV_IB_SequencialApiPagamentoOnlineTemp""");

                Delete.Table(NomeDaTabela + "Temp");
            }
        }

        public override void Up()
        {
            // Up has no existence check, so it expects the table to be present.
            Rename.Table(NomeDaTabela).To(NomeDaTabela + "Temp");
            
            // This key constraint is named "_Codigo2" because the renamed Temp table still holds
            // the earlier "_Codigo" constraint name.
            Create.Table(NomeDaTabela)
              .WithColumn("Codigo").AsInt32().Identity().PrimaryKey("PK_" + NomeDaTabela + "_Codigo2")
              .WithColumn("ChaveApi").AsString(2000)
              .WithColumn("Banco").AsString(5)
              .WithColumn("Sequencial").AsInt32();

            // Keys are cut to 2000 characters before grouping, and each group keeps its highest
            // sequence. For example, two keys with the same bank that differ only after character
            // 2000, with sequences 3 and 7, become one row with 7.
            const string migrateDataSql = @"INSERT INTO ""IV_IB_SequencialApiPagamentoOnline"" (""ChaveApi"", ""Banco"", ""Sequencial"")
                           SELECT 
                                CAST(""ChaveApi"" AS VARCHAR(2000)), 
                                ""Banco"",  
                                MAX(""Sequencial"") 
                            FROM ""IV_IB_SequencialApiPagamentoOnlineTemp""  
                           
                            GROUP BY 
                                CAST(""ChaveApi"" AS VARCHAR(2000)), 
                                ""Banco""";

            Execute.Sql(migrateDataSql);

            // Runs only on SQL Server. It removes the old primary key constraint from the Temp
            // table before that table is dropped.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql($"ALTER TABLE {NomeDaTabela + "Temp"} DROP CONSTRAINT PK_{NomeDaTabela}_Codigo");

            // The Temp table is dropped only after its rows have been copied into the new table.
            Delete.Table(NomeDaTabela + "Temp");

        }
    }
}
