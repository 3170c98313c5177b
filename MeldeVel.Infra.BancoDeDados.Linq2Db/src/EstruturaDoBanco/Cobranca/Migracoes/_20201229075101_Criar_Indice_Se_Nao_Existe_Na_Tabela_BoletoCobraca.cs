/*
 * Creates a unique index, IX_BillOfExchange, over OurNumber and ContractBank on the cobrança
 * BillOfExchange table, with one statement per database type. Each branch first checks the schema
 * that the index is missing and that the table exists. A rerun, or a run where the table is
 * absent, therefore does nothing. Down is empty and leaves the index in place.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201229075101, "Criação do Indice [IX_BillOfExchange] na tabela BillOfExchange")]
    public class _20201229075101_Criar_Indice_Se_Nao_Existe_Na_Tabela_BoletoCobraca : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchange");
        private readonly string _nomeDoIndice = "IX_BillOfExchange";

        public override void Up()
        {
            if (!IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Schema.Table(_nomeDaTabela).Index(_nomeDoIndice).Exists() && IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Schema.Table(_nomeDaTabela).Exists())
            {
                var sqlServer = $@"
                      BEGIN
                        BEGIN TRANSACTION
                          CREATE UNIQUE NONCLUSTERED INDEX {_nomeDoIndice} ON {_nomeDaTabela}
	                       ( OurNumber, ContractBank
	                        ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                           
                        COMMIT
                     END";

                IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(sqlServer);
            }

            if (!IfDatabase(ConstantesDoBancoDados.HanaForMigration).Schema.Table(_nomeDaTabela).Index(_nomeDoIndice).Exists() && IfDatabase(ConstantesDoBancoDados.HanaForMigration).Schema.Table(_nomeDaTabela).Exists())
            {
                // The identifiers are quoted so HANA matches the names' exact case.
                var hana = $@"CREATE UNIQUE INDEX ""{_nomeDoIndice}"" ON ""{_nomeDaTabela}"" ( ""OurNumber"", ""ContractBank"")";

                IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(hana);
            }
        }

        public override void Down()
        {
        }
    }
}
