/*
 * Gives the TipoSegmentoDoBoleto table a primary key named "PK_" + table name + "_Codigo" on
 * column Codigo. Before creating it, Up clears whatever key the table may already carry: on Hana
 * one DROP PRIMARY KEY statement does it, while on SQL Server a foreign key on
 * IV_IB_VinculoDeFormaDePagamentoBancoComMeioDePagamento and three possible primary-key names are
 * each dropped only if INFORMATION_SCHEMA reports them. The expressions run in the order they are
 * declared, so all drops finish before Create.PrimaryKey, which runs on both databases.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190710083601, "Criação da PK na tabela [TipoSegmentoDoBoleto]")]
    public class _20190710083601_Criacao_Pk_Tabela_TipoSegmentoBoleto : Migration
    {
        public override void Up()
        {
            // A table has only one primary key, so DROP PRIMARY KEY needs no constraint name; the
            // table name is double-quoted so Hana keeps its exact case.
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.HanaForMigration)
                .Execute.Sql(@"ALTER TABLE """ + _nomeDaTabela + @"""  DROP PRIMARY KEY");

            // The foreign key goes first because SQL Server will not drop a primary key while a
            // foreign key still references it; IF EXISTS turns the drop into a no-op where the
            // constraint is absent.
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.Sql(@"IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'FOREIGN KEY'
                                                                                        AND TABLE_NAME = 'IV_IB_VinculoDeFormaDePagamentoBancoComMeioDePagamento'
                                                                                        AND TABLE_SCHEMA = 'dbo'
                                                                                        AND CONSTRAINT_NAME = 'FK_VincFormaPagtoBanco_TipoSegmentoDoBoleto')
                                                                                        BEGIN
                                                                                            ALTER TABLE[dbo].[IV_IB_VinculoDeFormaDePagamentoBancoComMeioDePagamento] DROP CONSTRAINT[FK_VincFormaPagtoBanco_TipoSegmentoDoBoleto];
                                                                                        END
                                                                                ");
            // Each SQL Server check matches constraint type, table, schema dbo and one exact name,
            // so only a key with that name is removed; the three blocks cover three names a
            // database may carry, and a primary key under any other name would remain and make
            // Create.PrimaryKey fail.
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.Sql(@"IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY'
                                                                                        AND TABLE_NAME = 'IV_IB_TipoSegmentoDoBoleto'
                                                                                        AND TABLE_SCHEMA = 'dbo'
                                                                                        AND CONSTRAINT_NAME = 'IV_IB_PK_TipoSegmentoDoBoleto')
                                                                                        BEGIN
                                                                                            ALTER TABLE[dbo].[IV_IB_TipoSegmentoDoBoleto] DROP CONSTRAINT[IV_IB_PK_TipoSegmentoDoBoleto];
                                                                                        END
                                                                                ");

            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.Sql(@"IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY'
                                                                                        AND TABLE_NAME = 'IV_IB_TipoSegmentoDoBoleto'
                                                                                        AND TABLE_SCHEMA = 'dbo'
                                                                                        AND CONSTRAINT_NAME = 'IV_IB_PK_TipoSegmentoDoBoleto_Codigo')
                                                                                        BEGIN
                                                                                            ALTER TABLE[dbo].[IV_IB_TipoSegmentoDoBoleto] DROP CONSTRAINT[IV_IB_PK_TipoSegmentoDoBoleto_Codigo];
                                                                                        END
                                                                                ");

            // This name has the same "PK_" + table + "_Codigo" form as the key created below.
            IfDatabase(BancoDeDados.ConstantesDoBancoDados.SqlServerForMigration)
                .Execute.Sql(@"IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY'
                                                                                        AND TABLE_NAME = 'IV_IB_TipoSegmentoDoBoleto'
                                                                                        AND TABLE_SCHEMA = 'dbo'
                                                                                        AND CONSTRAINT_NAME = 'PK_IV_IB_TipoSegmentoDoBoleto_Codigo')
                                                                                        BEGIN
                                                                                            ALTER TABLE[dbo].[IV_IB_TipoSegmentoDoBoleto] DROP CONSTRAINT[PK_IV_IB_TipoSegmentoDoBoleto_Codigo];
                                                                                        END
                                                                                ");


            // Runs on every database; Codigo must hold no NULLs and no duplicates or creating the
            // key fails. For a table named T the key is PK_T_Codigo.
            Create.PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").OnTable(_nomeDaTabela).Column("Codigo");
        }

        /// <summary>
        /// Removes just the PK_&lt;table&gt;_Codigo key, leaving the table with no primary key.
        /// </summary>
        public override void Down()
        {
            Delete.PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoSegmentoDoBoleto");
    }
}
