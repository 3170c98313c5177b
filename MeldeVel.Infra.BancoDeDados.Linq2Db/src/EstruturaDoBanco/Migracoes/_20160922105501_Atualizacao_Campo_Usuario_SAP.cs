/*
 * Fills the SAP user field U_Vencimento on generated bills from their due date and copies due
 * dates onto the payments of open payment orders. It then drops the DataDaTransf column from the
 * payments table on both SQL Server and Hana. The copy runs before the drop, and both are skipped
 * when the payments table has no Vencimento column. Down is empty, so nothing is restored.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using FluentMigrator;

    [Migration(20160922105501, "Atualizacao de Campos do Usuario no SAP")]
    public class _20160922105501_Atualizacao_Campo_Usuario_SAP : Migration
    {
        #region Constantes
        private const int _STATUS_DA_ORDEM_DEPAGAMENTO_ABERTA = 1;       
        #endregion        

        #region Overrides of Migration

        public override void Up()
        {
            // 2 is the U_TipoMeioPagamento value that 20160823172030 gave to bills without a
            // barcode; only bills with this value get U_Vencimento.
            var tipoFormaDePagamentoBoleto = 2;

            var statusBoletoGerado = "G";
            
            // Runs on every database type, with no IfDatabase filter. Bills in any status other
            // than 'G' keep their U_Vencimento.
            Execute.Sql($@"UPDATE 
                                                    OBOE 
                                                    SET 
                                                        OBOE.""U_Vencimento"" = OBOE.""DueDate""
                                                    WHERE OBOE.""U_TipoMeioPagamento""={tipoFormaDePagamentoBoleto}
                                                    AND   OBOE.""BoeStatus"" ='{statusBoletoGerado}'");

            // A fresh database never had these columns on the payments of the order (as in
            // 20160825091630): nothing to copy or drop there.
            if (!Schema.Table(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento")).Column("Vencimento").Exists())
                return;

            // Vencimento takes the bill's U_Vencimento, which was just filled above for type-2
            // bills, and DataDePagamento takes DueDate. Payments whose order is not in Status 1
            // are left untouched.
            Execute.Sql(string.Format(@"Update 
                                                     Pag 
                                                   SET
                                                     PAG.""Vencimento"" = BOL.""U_Vencimento"",
                                                     PAG.""DataDePagamento""=BOL.""DueDate""
                                                   FROM 
                                                      OBOE BOL                
                                                   INNER JOIN 
                        ""IV_IB_PagamentosDaOrdemDePagamento""
                         PAG ON PAG.""ChaveBoleto"" = BOL.""BoeKey""
                                                   INNER JOIN 
                        ""IV_IB_OrdemDePagamento""
                         OP ON  OP.""Codigo"" = PAG.""CodigoDaOrdemDePagamento"" AND OP.""Status"" ={0} ",
                    _STATUS_DA_ORDEM_DEPAGAMENTO_ABERTA));


            // On SQL Server the drop is guarded by an INFORMATION_SCHEMA lookup, so a table
            // without DataDaTransf passes without error. The Hana branch below issues the drop
            // with no such check.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql($@"if exists(select * from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '{ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento")}' 
                                                and table_schema = 'dbo'
                                                and COLUMN_NAME = 'DataDaTransf')
                                                    BEGIN alter table dbo.{ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento")} drop column DataDaTransf END");

            
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete
                .Column("DataDaTransf")
                .FromTable(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento"));
        }

        public override void Down()
        {
           
        }

        #endregion
    }
}
