/*
 * Recreates the TransNotificationValidate procedure, with the billing migration prefix, on both
 * supported databases. Up drops any existing copy, then sends one CREATE PROCEDURE script per
 * database: HANA SQLScript or T-SQL. Only the procedure name is filled in from C#. The procedure
 * receives a document's object type, transaction type and key, plus the names of the add-on schema
 * and its tables. It counts bill-of-exchange rows tied to that document whose status is not 4, 5
 * or 12. It writes 1 and a message into its error outputs only when that count is positive and the
 * settings lock flag is on.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    /// <summary>
    /// FluentMigrator runs this after every lower-numbered migration and records the version once
    /// Up has run.
    /// </summary>
    [Migration(20250203101710, "Recriacao Procedure TransNotificationValidateMeldeVel")]
    public class _20250203101710_Recriacao_Procedure_TransNotificationValidateMeldeVel : Migration
    {

        /// <summary>
        /// PrefixoDaMigrationCobranca builds this name once, when the type is loaded. Both drop
        /// statements and both CREATE scripts use the same text, so each existence check looks for
        /// exactly the name its create writes.
        /// </summary>
        public static readonly string _procedureNome = $"{ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("TransNotificationValidateMeldeVel")}";

        /// <summary>
        /// Each drop must run before its create, because CREATE PROCEDURE fails when a procedure
        /// with that name already exists. IfDatabase limits each statement to one provider, so a
        /// given database receives only its own drop and its own create.
        /// </summary>
        public override void Up()
        {
            // A fresh database has no procedure to drop yet, so each drop runs only where it exists.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
              .Execute
              .Sql($@"IF OBJECT_ID('{_procedureNome}', 'P') IS NOT NULL DROP PROCEDURE {_procedureNome}");

            // On HANA, the existence test counts rows of SYS.PROCEDURES in the current schema
            // whose PROCEDURE_NAME equals the name exactly. The anonymous DO block runs the DROP
            // as a dynamic statement only when that count is above zero. The name is compared as
            // stored, which matches the double-quoted name the HANA CREATE uses.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Execute
                .Sql($@"DO BEGIN DECLARE n INT; SELECT COUNT(*) INTO n FROM ""SYS"".""PROCEDURES"" WHERE ""SCHEMA_NAME"" = CURRENT_SCHEMA AND ""PROCEDURE_NAME"" = '{_procedureNome}'; IF :n > 0 THEN EXEC 'DROP PROCEDURE ""{_procedureNome}""'; END IF; END");

            // Both scripts are built before either one runs. Building them has no side effect,
            // because each method only swaps the {nomeProcedure} marker for _procedureNome in a
            // constant string.
            string queryHana = ObterQueryHana();
            string querySql = ObterQuerySql();

            // HANA receives the SQLScript version, which quotes names with double quotes and reads
            // dynamic results through local temporary tables.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Execute
            .Sql(queryHana);

            // SQL Server receives the T-SQL version, which reads dynamic results through table
            // variables and an sp_executesql output parameter.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Execute
            .Sql(querySql);

        }

        /// <summary>
        /// Returns the HANA SQLScript that creates the procedure. The procedure returns at once
        /// when pErrorId is already non-zero, so an earlier error is kept. It acts only for the
        /// four object types it names for invoices, credit notes, return requests and LCM, and each
        /// branch also requires pTransaction_type 'A'. quantityBoeOpens starts at 0 and
        /// bloqueiaDevolucaoNota at 1. The flag is replaced by the EnableNoteReturnLock value from
        /// pSettingTable only when SYS.TABLE_COLUMNS shows that column in schema pDbName. The final
        /// check wraps both values in IFNULL(…, 0), so a NULL flag counts as off.
        /// </summary>
        private string ObterQueryHana()
        {
        
        // In this verbatim string, "" stands for one double quote, so HANA receives double-quoted
        // names. Each dynamic statement is written with bracket quoting and then rewritten with
        // REPLACE. Markers take the parameter values, [ and ] become double quotes, WITH (NOLOCK)
        // is removed, IsNull becomes IfNull, and '..' becomes '.'. Trace: [{CompanyDb}]..[OJDT]
        // with pCompanyDb X becomes [X]..[OJDT], then "X".."OJDT", then "X"."OJDT". EXECUTE
        // IMMEDIATE inserts each single result into a local temporary table, which is read into a
        // variable with SELECT INTO and then dropped.
        string queryHana = @"
-- =============================================
-- Author: Carlos Andrade
-- Create date: 09/03/2021
-- Update date: 03/02/2025
-- Description:	Verificar cancelamento de LCMs com boleto vinculado 
-- =============================================
CREATE PROCEDURE ""{nomeProcedure}""(
                        	IN pDbName NVARCHAR(50),
                        	IN pCompanyDb NVARCHAR(50),
                        	IN pSettingTable NVARCHAR(50),
                        	IN pBillOfExchangeTablee NVARCHAR(50),
                        	IN pBillOfExchangeInstallmentTable NVARCHAR(50),
                        	IN pCompanyLocalTable NVARCHAR(50),
                        	IN pObject_type NVARCHAR(30),
                        	IN pTransaction_type NVARCHAR(1),
                        	IN pList_of_cols_val_tab_del NVARCHAR(255),
                        	INOUT pErrorId INT,	
                        	INOUT pErrorMessage NVARCHAR(5000)
                        )
                        LANGUAGE SQLSCRIPT
                        SQL SECURITY INVOKER
                        AS
                        
                             oBJTYPE_FOR_INVOICES NVARCHAR(20);
                             oBJTYPE_FOR_CREDITNOTES NVARCHAR(20);
                             oBJTYPE_FOR_RETURN_REQUEST NVARCHAR(20);
                             transaction_type_add NVARCHAR(1);
                             oBJTYPE_FOR_LCM NVARCHAR(20);
                        
                        BEGIN

							DECLARE columnEnableNoteReturnLock NVARCHAR(20);
							DECLARE quantityBoeOpens int;
							DECLARE COLUMN_EXISTS INT;
                        	DECLARE bloqueiaDevolucaoNota int;
							DECLARE Query_Boe_Opens NVARCHAR(80000);
                            DECLARE Query_Boe_Opens_Temp NVARCHAR(80000);
							DECLARE DinamicSql NVARCHAR(5000);
							DECLARE query_column_exists nvarchar(5000);
							DECLARE mensagem_documento nvarchar(500);
							
							mensagem_documento = 'Há Boletos NÃO CANCELADOS vinculados à Nota Fiscal que está sendo cancelada.';
							
							IF (pErrorId <> 0)
                            THEN 
                                RETURN;
                            END IF;

                            IF(:pObject_type = '14' OR :pObject_type = '13' OR :pObject_type = '234000031' OR :pObject_type = '30')
							THEN 
                        	
                        	    bloqueiaDevolucaoNota = 1;
                        	    quantityBoeOpens = 0;
                                oBJTYPE_FOR_INVOICES = '13';
                                oBJTYPE_FOR_CREDITNOTES = '14';
                                oBJTYPE_FOR_RETURN_REQUEST = '234000031';
                                transaction_type_add = 'A';
                                oBJTYPE_FOR_LCM = '30';
                            
							
							    columnEnableNoteReturnLock = 'EnableNoteReturnLock';
							    CREATE LOCAL TEMPORARY TABLE #tableTemp (""ColumnExists"" int);
							 
                        	 
                        	    query_column_exists = 'INSERT INTO #tableTemp SELECT count(*) AS [ColumnExists] FROM SYS.TABLE_COLUMNS
                        
                                                                             WHERE[COLUMN_NAME] = ''{columnEnableNoteReturnLock}'' 
                                                                             and[SCHEMA_NAME] = ''{DbName}'' 
                                                                             and[TABLE_NAME] = ''{SettingTable}''';

							    query_column_exists = REPLACE(query_column_exists, '{DbName}', pDbName);
                                query_column_exists = REPLACE(query_column_exists, '{SettingTable}', pSettingTable);
                                query_column_exists = REPLACE(query_column_exists, '{columnEnableNoteReturnLock}', columnEnableNoteReturnLock);
                                query_column_exists = REPLACE(query_column_exists, '[','""');
                                query_column_exists = REPLACE(query_column_exists, ']','""');

                                EXECUTE immediate query_column_exists;

							    SELECT ""ColumnExists"" INTO COLUMN_EXISTS FROM #tableTemp;

							    DROP TABLE #tableTemp;	

                        
                        	    IF(COLUMN_EXISTS > 0)
                                THEN
                                    CREATE LOCAL TEMPORARY TABLE #tableTemp2 (""bloqueiaDevolucaoNota"" int);
								 
                                    DinamicSql = 'INSERT INTO #tableTemp2 SELECT 
                                                                                 [EnableNoteReturnLock] AS[bloqueiaDevolucaoNota]
                                                                               FROM
                                                                                 [{DbName}].[{SettingTable}]';

								    DinamicSql = REPLACE(DinamicSql, '{DbName}', pDbName);
                                    DinamicSql = REPLACE(DinamicSql, '{SettingTable}', pSettingTable);
                                    DinamicSql = REPLACE(DinamicSql, '[','""');
                                    DinamicSql = REPLACE(DinamicSql, ']','""');


                                    EXECUTE immediate DinamicSql;
                        		
                        		    SELECT ""bloqueiaDevolucaoNota"" INTO bloqueiaDevolucaoNota FROM #tableTemp2;
                        		    DROP TABLE #tableTemp2;	
                        
                        
                                END IF;

							    IF(pObject_type = oBJTYPE_FOR_INVOICES AND pTransaction_type = transaction_type_add)
                                THEN
                                    CREATE LOCAL TEMPORARY TABLE #tableTempQuantityBoeOpens1 (""QuantityBoeOpens"" int);
                                    Query_Boe_Opens = 'INSERT INTO #tableTempQuantityBoeOpens1 SELECT	 Count(''A'') AS [QuantityBoeOpens]
                        
                                                                                        FROM
                                                                                           [{CompanyDb}].[INV1]
                                                                                           invNota
                                                                                           INNER JOIN[{CompanyDb}].[INV6] parcelaNota On parcelaNota.[DocEntry] = invNota.[DocEntry]
                                                                                           INNER JOIN[{CompanyDb}].[INV1]
                                                                                           invCancel On(invCancel.[BaseEntry] = invNota.[DocEntry]

                                                                                                                                      And invCancel.[BaseType] = invNota.[ObjType]

                                                                                                                                      And invCancel.[BaseLine] = invNota.[LineNum])


                                                                                            INNER JOIN(
                                                                                                        (SELECT CAST(IFNULL(T1_0.[ID], 0) AS INT) AS[ID],
                        						                                                                           T1_0.[OurNumber],
                        						                                                                           T1_0.[Comments],
                        						                                                                           T1_0.[ControlKey], 
                        						                                                                           T1_0.[ContractBank],
                        						                                                                           T1_0.[DocEntry],
                        						                                                                           T1_0.[InstallmentID],
                        						                                                                           T1_0.[CompanyID],
                        						                                                                           T1_0.[Status],
                        						                                                                           T1_0.[Situation],
                        						                                                                           T1_0.[ModeId],
                        						                                                                           T1_0.[IsInstGrouped],
                        						                                                                           T1_0.[DocType]
                                                                                                            FROM[{DbName}].[{BillOfExchangeTablee}] T1_0

                                                                                                            UNION ALL

                                                                                                      SELECT CAST(IFNULL(T1_1.[Id], 0) AS INT) AS[ID],
                        						                                                                    		T1_0.[OurNumber],
                        						                                                                    		T1_0.[Comments],
                        						                                                                    		T1_0.[ControlKey], 
                        						                                                                    		T1_0.[ContractBank],
                        						                                                                    		T1_1.[DocEntry],
                        						                                                                    		T1_1.[InstallmentId],
                        						                                                                    		T1_0.[CompanyID],
                        						                                                                    		T1_0.[Status],
                        						                                                                    		T1_0.[Situation],
                        						                                                                    		T1_0.[ModeId],
                        						                                                                    		T1_0.[IsInstGrouped],
                        						                                                                    		T1_1.[DocType]
                                                                                                              FROM[{DbName}].[{BillOfExchangeTablee}] T1_0
                                                                                                             INNER JOIN[{DbName}].[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID]) 
                                                                                                              ) boletos ON(parcelaNota.[DocEntry] = boletos.[DocEntry]
                                                                                                              AND parcelaNota.[ObjType] = boletos.[DocType]
                                                                                                              AND parcelaNota.[InstlmntID] = boletos.[InstallmentID])


                                                                                                              INNER JOIN[{DbName}].[{companyLocalTable}] empresa ON boletos.[CompanyID] = empresa.[Id]
                                                                                                                   WHERE empresa.[CompanyDb] = ''{CompanyDb}''
                        							                                                    	        AND boletos.[Status] not in(4, 5, 12)
                                                                                                                    AND invCancel.[DocEntry] = {list_of_cols_val_tab_del}';
                        
                        
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{DbName}', pDbName);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{SettingTable}', pSettingTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{BillOfExchangeTablee}', pBillOfExchangeTablee);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{billOfExchangeInstallmentTable}', pBillOfExchangeInstallmentTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{companyLocalTable}', pCompanyLocalTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{list_of_cols_val_tab_del}', pList_of_cols_val_tab_del);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{CompanyDb}', pCompanyDb);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '[','""');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, ']','""');
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'WITH (NOLOCK)','');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'IsNull','IfNull');
                               	    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '..','.');
                                 
                                    EXECUTE immediate Query_Boe_Opens;

								    SELECT ""QuantityBoeOpens"" INTO quantityBoeOpens FROM #tableTempQuantityBoeOpens1;
								    DROP TABLE #tableTempQuantityBoeOpens1;
								 
                                END IF;

							    IF(pObject_type = oBJTYPE_FOR_CREDITNOTES AND pTransaction_type = transaction_type_add)
                                THEN
                                    CREATE LOCAL TEMPORARY TABLE #tableTempQuantityBoeOpens2 (""QuantityBoeOpens"" int);
                        
                                    Query_Boe_Opens = 'INSERT INTO #tableTempQuantityBoeOpens2 SELECT

                                                         Count(''A'') AS[QuantityBoeOpens]

                                                      FROM
                                                       [{CompanyDb}].[RIN1] notaDeDevolucao
                                                       INNER JOIN[{CompanyDb}].[ORIN] cabecalhoNotaDevolucao On notaDeDevolucao.[DocEntry] = cabecalhoNotaDevolucao.[DocEntry]
                                                       INNER JOIN[{CompanyDb}].[INV1]   notaFiscal ON(notaDeDevolucao.[BaseEntry] = notaFiscal.[DocEntry]
                                                       AND notaDeDevolucao.[BaseLine]  = notaFiscal.[LineNum]
                                                       AND notaDeDevolucao.[BaseType]  = notaFiscal.[ObjType])
                                                       INNER JOIN[{CompanyDb}].[INV6] parcelasNotaFiscal ON notaFiscal.[DocEntry] = parcelasNotaFiscal.[DocEntry]
                                                       INNER JOIN((SELECT CAST(IFNULL(T1_0.[ID], 0) AS INT) AS[ID],
                        									            			T1_0.[OurNumber],
                        									            			T1_0.[Comments],
                        									            			T1_0.[ControlKey], 
                        									            			T1_0.[ContractBank],
                        									            			T1_0.[DocEntry],
                        									            			T1_0.[InstallmentID],
                        									            			T1_0.[CompanyID],
                        									            			T1_0.[Status],
                        									            			T1_0.[Situation],
                        									            			T1_0.[ModeId],
                        									            			T1_0.[IsInstGrouped],
                        									            			T1_0.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0

                                                                                                      UNION ALL

                                                                                                      SELECT CAST(IFNULL(T1_1.[Id], 0) AS INT) AS[ID],
                        									            			T1_0.[OurNumber],
                        									            			T1_0.[Comments],
                        									            			T1_0.[ControlKey], 
                        									            			T1_0.[ContractBank],
                        									            			T1_1.[DocEntry],
                        									            			T1_1.[InstallmentId] ,
                        									            			T1_0.[CompanyID],
                        									            			T1_0.[Status],
                        									            			T1_0.[Situation],
                        									            			T1_0.[ModeId],
                        									            			T1_0.[IsInstGrouped],
                        									            			T1_1.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0
                                                                                                      INNER JOIN[{DbName}].[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID])
                                                                                                       ) boletos ON parcelasNotaFiscal.[DocEntry] = boletos.[DocEntry]
                                                                                                       AND parcelasNotaFiscal.[ObjType] = boletos.[DocType]
                                                                                                       AND parcelasNotaFiscal.[InstlmntID] = boletos.[InstallmentID]
                                                                                                       INNER JOIN[{DbName}].[{companyLocalTable}] empresas ON boletos.[CompanyID] = empresas.[Id]
                                                                                                          WHERE empresas.[CompanyDb] = ''{CompanyDb}''
                        							                                                       AND boletos.[Status] not in(4, 5, 12)
                                                                                                            AND notaDeDevolucao.[DocEntry] = {list_of_cols_val_tab_del}';
                        
                        
                            
                                    Query_Boe_Opens_Temp = Query_Boe_Opens;
                                     
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{DbName}', pDbName);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{SettingTable}', pSettingTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{BillOfExchangeTablee}', pBillOfExchangeTablee);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{billOfExchangeInstallmentTable}', pBillOfExchangeInstallmentTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{companyLocalTable}', pCompanyLocalTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{list_of_cols_val_tab_del}', pList_of_cols_val_tab_del);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{CompanyDb}', pCompanyDb);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '[','""');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, ']','""');
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'WITH (NOLOCK)','');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'IsNull','IfNull');
                               	    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '..','.');
                                
                                    EXECUTE immediate Query_Boe_Opens;

								    SELECT ""QuantityBoeOpens"" INTO quantityBoeOpens FROM #tableTempQuantityBoeOpens2;
								    
                                    IF(quantityBoeOpens = 0)
                                    THEN
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, 'INV', 'DPI');
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{DbName}', pDbName);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{SettingTable}', pSettingTable);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{BillOfExchangeTablee}', pBillOfExchangeTablee);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{billOfExchangeInstallmentTable}', pBillOfExchangeInstallmentTable);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{companyLocalTable}', pCompanyLocalTable);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{list_of_cols_val_tab_del}', pList_of_cols_val_tab_del);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '{CompanyDb}', pCompanyDb);
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '[','""');
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, ']','""');
								        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, 'WITH (NOLOCK)','');
                                        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, 'IsNull','IfNull');
                               	        Query_Boe_Opens_Temp = REPLACE(Query_Boe_Opens_Temp, '..','.');
                                        
                                        EXECUTE immediate Query_Boe_Opens_Temp;

								        SELECT MAX(""QuantityBoeOpens"") INTO quantityBoeOpens FROM #tableTempQuantityBoeOpens2;
                                    END IF;

                                    DROP TABLE #tableTempQuantityBoeOpens2;

							    END IF;

                                IF(pObject_type = oBJTYPE_FOR_RETURN_REQUEST AND pTransaction_type = transaction_type_add)
                                THEN
                                    CREATE LOCAL TEMPORARY TABLE #tableTempQuantityBoeOpens3 (""QuantityBoeOpens"" int);
                        
                                    Query_Boe_Opens = 'INSERT INTO #tableTempQuantityBoeOpens3 SELECT

                                                         Count(''A'') AS[QuantityBoeOpens]

                                                     FROM
                                                       [{CompanyDb}].[RRR1] pedidoDeDevolucao 
                                                  		INNER JOIN [{CompanyDb}].[ORRR] cabecalhoPedidoDevolucao On pedidoDeDevolucao.[DocEntry] = cabecalhoPedidoDevolucao.[DocEntry]
                                                  		INNER JOIN [{CompanyDb}].[INV1] notaFiscal ON ( 
                                                    		pedidoDeDevolucao.[BaseEntry] = notaFiscal.[DocEntry] 
                                                   			AND pedidoDeDevolucao.[BaseLine]  = notaFiscal.[LineNum] 
                                                   			AND pedidoDeDevolucao.[BaseType]  = notaFiscal.[ObjType] 
                                                  		)
                                                       INNER JOIN[{CompanyDb}].[INV6] parcelasNotaFiscal ON notaFiscal.[DocEntry] = parcelasNotaFiscal.[DocEntry]
                                                       INNER JOIN((SELECT CAST(IFNULL(T1_0.[ID], 0) AS INT) AS[ID],
                        									            			T1_0.[OurNumber],
                        									            			T1_0.[Comments],
                        									            			T1_0.[ControlKey], 
                        									            			T1_0.[ContractBank],
                        									            			T1_0.[DocEntry],
                        									            			T1_0.[InstallmentID],
                        									            			T1_0.[CompanyID],
                        									            			T1_0.[Status],
                        									            			T1_0.[Situation],
                        									            			T1_0.[ModeId],
                        									            			T1_0.[IsInstGrouped],
                        									            			T1_0.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0

                                                                                                      UNION ALL

                                                                                                      SELECT CAST(IFNULL(T1_1.[Id], 0) AS INT) AS[ID],
                        									            			T1_0.[OurNumber],
                        									            			T1_0.[Comments],
                        									            			T1_0.[ControlKey], 
                        									            			T1_0.[ContractBank],
                        									            			T1_1.[DocEntry],
                        									            			T1_1.[InstallmentId] ,
                        									            			T1_0.[CompanyID],
                        									            			T1_0.[Status],
                        									            			T1_0.[Situation],
                        									            			T1_0.[ModeId],
                        									            			T1_0.[IsInstGrouped],
                        									            			T1_1.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0
                                                                                                      INNER JOIN[{DbName}].[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID])
                                                                                                       ) boletos ON parcelasNotaFiscal.[DocEntry] = boletos.[DocEntry]
                                                                                                       AND parcelasNotaFiscal.[ObjType] = boletos.[DocType]
                                                                                                       AND parcelasNotaFiscal.[InstlmntID] = boletos.[InstallmentID]
                                                                                                       INNER JOIN[{DbName}].[{companyLocalTable}] empresas ON boletos.[CompanyID] = empresas.[Id]
                                                                                                          WHERE empresas.[CompanyDb] = ''{CompanyDb}''
                        							                                                        AND boletos.[Status] not in(4, 5, 12)
                                                                                                            AND pedidoDeDevolucao.[DocEntry] = {list_of_cols_val_tab_del}';
                        
                        
                            
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{DbName}', pDbName);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{SettingTable}', pSettingTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{BillOfExchangeTablee}', pBillOfExchangeTablee);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{billOfExchangeInstallmentTable}', pBillOfExchangeInstallmentTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{companyLocalTable}', pCompanyLocalTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{list_of_cols_val_tab_del}', pList_of_cols_val_tab_del);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{CompanyDb}', pCompanyDb);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '[','""');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, ']','""');
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'WITH (NOLOCK)','');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'IsNull','IfNull');
                               	    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '..','.');
                                
                                    EXECUTE immediate Query_Boe_Opens;

								    SELECT ""QuantityBoeOpens"" INTO quantityBoeOpens FROM #tableTempQuantityBoeOpens3;
								    DROP TABLE #tableTempQuantityBoeOpens3;

							    END IF;

							   IF(pObject_type = oBJTYPE_FOR_LCM AND pTransaction_type = transaction_type_add)
							   THEN 
							   		CREATE LOCAL TEMPORARY TABLE #tableTempQuantityBoeOpens4 (""QuantityBoeOpens"" int);
                        
                                    Query_Boe_Opens = 'INSERT INTO #tableTempQuantityBoeOpens4 SELECT 
										COUNT (*) AS [QuantityBoeOpens]
										 FROM [{CompanyDb}]..[OJDT]  lcmCancel 
										    INNER JOIN (SELECT      CAST(IFNULL(T1_0.[ID], 0) AS INT) AS[ID],
                        					            					T1_0.[OurNumber],
                        					            					T1_0.[Comments],
                        					            					T1_0.[ControlKey], 
                        					            					T1_0.[ContractBank],
                        					            					T1_0.[DocEntry],
                        					            					T1_0.[InstallmentID],
                        					            					T1_0.[CompanyID],
                        					            					T1_0.[Status],
                        					            					T1_0.[Situation],
                        					            					T1_0.[ModeId],
                        					            					T1_0.[IsInstGrouped],
                        					            					T1_0.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0

                                                                                                      UNION ALL

                                                                                                      SELECT CAST(IFNULL(T1_1.[Id], 0) AS INT) AS[ID],
                        					            					T1_0.[OurNumber],
                        					            					T1_0.[Comments],
                        					            					T1_0.[ControlKey], 
                        					            					T1_0.[ContractBank],
                        					            					T1_1.[DocEntry],
                        					            					T1_1.[InstallmentId] ,
                        					            					T1_0.[CompanyID],
                        					            					T1_0.[Status],
                        					            					T1_0.[Situation],
                        					            					T1_0.[ModeId],
                        					            					T1_0.[IsInstGrouped],
                        					            					T1_1.[DocType]
                                                                                                        FROM[{DbName}].[{BillOfExchangeTablee}] T1_0
                                                                                                      INNER JOIN[{DbName}].[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID])
									  boletos ON(
															lcmCancel.[TransId] = boletos.[DocEntry]
															AND lcmCancel.[ObjType] = boletos.[DocType]
										 )
										 WHERE lcmCancel.[TransId] = (SELECT IsNull(MAX(T1.[StornoToTr]), 0) FROM [{CompanyDb}]..[OJDT] T1 WHERE T1.[TransId] = {list_of_cols_val_tab_del})
										 AND boletos.[Status] NOT IN(4, 5, 12)';
                        
                        
                                  
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{DbName}', pDbName);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{BillOfExchangeTablee}', pBillOfExchangeTablee);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{billOfExchangeInstallmentTable}', pBillOfExchangeInstallmentTable);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{list_of_cols_val_tab_del}', pList_of_cols_val_tab_del);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '{CompanyDb}', pCompanyDb);
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '[','""');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, ']','""');
								    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'WITH (NOLOCK)','');
                                    Query_Boe_Opens = REPLACE(Query_Boe_Opens, 'IsNull','IfNull');
                               	    Query_Boe_Opens = REPLACE(Query_Boe_Opens, '..','.');
                                
                                    EXECUTE immediate Query_Boe_Opens;

								    SELECT ""QuantityBoeOpens"" INTO quantityBoeOpens FROM #tableTempQuantityBoeOpens4;

								    DROP TABLE #tableTempQuantityBoeOpens4;
								   	mensagem_documento = 'Há Boletos NÃO CANCELADOS vinculados ao Lançamento Contábil que está sendo cancelado.';
							   END IF;

							    IF(IFNULL(quantityBoeOpens, 0) > 0 AND (IFNULL(bloqueiaDevolucaoNota, 0) > 0 AND pObject_type <> oBJTYPE_FOR_LCM))
                        	    THEN
                                    pErrorId = 1;
                                    pErrorMessage = mensagem_documento;
                                   END IF;
                            END IF;

END";

           // C# replaces only {nomeProcedure}. Markers such as {DbName}, {CompanyDb} and
           // {list_of_cols_val_tab_del} stay in the script, and the procedure fills them at run
           // time. In the credit-note branch, Query_Boe_Opens_Temp holds a copy taken before those
           // markers are filled. When the first count is 0, every INV in that copy becomes DPI, so
           // [INV1] and [INV6] become [DPI1] and [DPI6]. The copy then runs into the same
           // temporary table, and MAX over its two rows becomes the count. Example: first count 0,
           // second count 3, result 3.
           return queryHana
                .Replace("{nomeProcedure}", _procedureNome);
        }

        private string ObterQuerySql()
        {
        // Each branch counts the rows of one join. The boletos set holds every bill-of-exchange
        // row. UNION ALL adds one more row per installment row linked by BoeId = ID, carrying the
        // installment's DocEntry, InstallmentId and DocType with the parent's other columns. A
        // boleto with two installment rows therefore gives three rows. In the three document
        // branches, these rows must match an INV6 installment on DocEntry, ObjType and InstlmntID.
        // They must also belong to a company whose CompanyDb is the database being validated, and
        // have a Status outside 4, 5 and 12. Document lines multiply the count, but the final
        // check only asks whether it is above zero.
        var querySql = @"
-- =============================================
-- Author: Carlos Andrade
-- Create date: 09/03/2021
-- Update date: 03/02/2025
-- Description:	Verificar cancelamento de LCMs com boleto vinculado 
-- =============================================
CREATE PROCEDURE {nomeProcedure}
                        	@DbName NVARCHAR(50),
                        	@CompanyDb NVARCHAR(50),
                        	@SettingTable NVARCHAR(50),
                        	@BillOfExchangeTablee NVARCHAR(50),
                        	@billOfExchangeInstallmentTable NVARCHAR(50),
                        	@companyLocalTable NVARCHAR(50),
                        	@object_type NVARCHAR(30),
                        	@transaction_type nchar(1),
                        	@list_of_cols_val_tab_del nvarchar(255),
                        	@errorId int output,	
                        	@errorMessage nvarchar(max) output
                        AS
                        BEGIN

                            IF(@errorId <> 0)
                                RETURN;

                            IF(@object_type = '14' OR @object_type = '13' OR @object_type = '234000031' OR @object_type = '30')
                            BEGIN
								

                        	    DECLARE @transaction_type_add NVARCHAR(1);
							    DECLARE @OBJTYPE_FOR_INVOICES NVARCHAR(20);
							    DECLARE @OBJTYPE_FOR_CREDITNOTES NVARCHAR(20);
                                DECLARE @OBJTYPE_FOR_RETURN_REQUEST NVARCHAR(20);
                                DECLARE @quantityBoeOpens int;
                        	    DECLARE @columnEnableNoteReturnLock NVARCHAR(20);
							    DECLARE @Query_Boe_Opens NVARCHAR(max);
                                DECLARE @Query_Boe_Opens_Temp NVARCHAR(max); 
							    DECLARE @BloqueiaDevolucaoNota int = 1;
								DECLARE @OBJTYPE_FOR_LCM NVARCHAR(20);
								DECLARE @mensagem_documento NVARCHAR(500);

                           
                            
							    SET @quantityBoeOpens = 0;
							    SET @OBJTYPE_FOR_CREDITNOTES = '14';
                                SET @OBJTYPE_FOR_INVOICES = '13';
                                SET @OBJTYPE_FOR_RETURN_REQUEST = '234000031'
							    SET @transaction_type_add = 'A';
								SET @OBJTYPE_FOR_LCM = '30';
								SET @mensagem_documento = 'Há Boletos NÃO CANCELADOS vinculados à Nota Fiscal que está sendo cancelada.';


							    SET @columnEnableNoteReturnLock = 'EnableNoteReturnLock';
                        
                                DECLARE @COLUMN_EXISTS INT;
							    DECLARE @Table_Setting nvarchar(200) = '['+@DbName+']..['+@SettingTable+']';

							    SET @COLUMN_EXISTS =  COL_LENGTH(@Table_Setting, @columnEnableNoteReturnLock);
                        
                                IF(@COLUMN_EXISTS > 0)
                                BEGIN
                                     DECLARE @DinamicSql  NVARCHAR(300);
                                     SET     @DinamicSql = 'SELECT 
                                      				 @BloqueiaDevolucaoNota=[EnableNoteReturnLock]
                                      			  FROM 
                                      				[{DbName}]..[{SettingTable}] '
                        
                        
								  SET @DinamicSql = REPLACE(@DinamicSql, '{DbName}', @DbName)
								  SET @DinamicSql = REPLACE(@DinamicSql, '{SettingTable}', @SettingTable)
                        
                                      exec sp_executesql @DinamicSql, N'@BloqueiaDevolucaoNota int out', @BloqueiaDevolucaoNota out			
                        
                                END

							    IF @object_type = @OBJTYPE_FOR_INVOICES AND @transaction_type = @transaction_type_add
                                BEGIN
								    DECLARE @tableTempQuantityBoeOpens1 table(QuantityBoeOpens int);
								    SET @Query_Boe_Opens =  'Select 
                                                   Count(''A'') AS QuantityBoeOpens 
                                                 From 
                                                  [{CompanyDb}]..[INV1] invNota
                                                  Inner JOIN [{CompanyDb}]..[INV6] parcelasNotaFiscal On parcelasNotaFiscal.[DocEntry] = invNota.[DocEntry]
                                                  INNER JOIN [{CompanyDb}]..[INV1] invCancel On (
                                                                 invCancel.[BaseEntry] = invNota.[DocEntry] 
                                                             And invCancel.[BaseType] = invNota.[ObjType] 
                                                             And invCancel.[BaseLine] = invNota.[LineNum]
                                                         )
                                                  INNER JOIN (
                                                   SELECT ID = convert(int, T1_0.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_0.[DocEntry],
                                    	                T1_0.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_0.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                        
                                                   UNION ALL
                        
                                                   SELECT ID = convert(int, T1_1.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_1.[DocEntry],
                                    	                T1_1.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_1.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                                                   INNER JOIN [{DbName}]..[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID]
                                                  ) boletos ON 
                                    	                parcelasNotaFiscal.[DocEntry] = boletos.[DocEntry] 
                                                    AND parcelasNotaFiscal.[ObjType] = boletos.[DocType] 
                                                    AND parcelasNotaFiscal.[InstlmntID] = boletos.[InstallmentID]
                                                  INNER JOIN [{DbName}]..[{companyLocalTable}] empresas WITH (NOLOCK) ON boletos.[CompanyID] = empresas.[ID]
                                              WHERE empresas.[CompanyDb] = ''{CompanyDb}''
                                               AND boletos.[Status] not in(4, 5, 12)
                                                   AND invCancel.DocEntry = {list_of_cols_val_tab_del}'

								    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{DbName}', @DbName)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{SettingTable}', @SettingTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{BillOfExchangeTablee}', @BillOfExchangeTablee)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{billOfExchangeInstallmentTable}', @billOfExchangeInstallmentTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{companyLocalTable}', @companyLocalTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{list_of_cols_val_tab_del}', @list_of_cols_val_tab_del)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{CompanyDb}', @CompanyDb)
                                    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, 'IfNull', 'IsNull')

								    INSERT INTO @tableTempQuantityBoeOpens1 exec (@Query_Boe_Opens)

								    SET @quantityBoeOpens = (SELECT QuantityBoeOpens FROM  @tableTempQuantityBoeOpens1)
                        
                                END

							    IF @object_type = @OBJTYPE_FOR_CREDITNOTES AND @transaction_type = @transaction_type_add
                                BEGIN
							         DECLARE @tableTempQuantityBoeOpens2 table(QuantityBoeOpens int);
                        
                                    SET @Query_Boe_Opens =  'SELECT 
                                                  Count(''A'') AS [QuantityBoeOpens] 
                                                 FROM 
                                                  [{CompanyDb}]..[RIN1] notaDeDevolucao WITH (NOLOCK)
                                                  INNER JOIN [{CompanyDb}]..[ORIN] cabecalhoNotaDevolucao On notaDeDevolucao.[DocEntry] = cabecalhoNotaDevolucao.[DocEntry]
                                                  INNER JOIN [{CompanyDb}]..[INV1] notaFiscal WITH (NOLOCK) ON ( 
                                                    notaDeDevolucao.[BaseEntry] = notaFiscal.[DocEntry] 
                                                   AND notaDeDevolucao.[BaseLine]  = notaFiscal.[LineNum] 
                                                   AND notaDeDevolucao.[BaseType]  = notaFiscal.[ObjType] 
                                                  )
                                                  INNER JOIN [{CompanyDb}]..[INV6] parcelasNotaFiscal WITH (NOLOCK) ON notaFiscal.[DocEntry] = parcelasNotaFiscal.[DocEntry]
                                                  INNER JOIN (
                                                   SELECT ID = convert(int, T1_0.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_0.[DocEntry],
                                    	                T1_0.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_0.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                        
                                                   UNION ALL
                        
                                                   SELECT ID = convert(int, T1_1.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_1.[DocEntry],
                                    	                T1_1.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_1.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                                                   INNER JOIN [{DbName}]..[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID]
                                                  ) boletos ON 
                                    	                parcelasNotaFiscal.[DocEntry] = boletos.[DocEntry] 
                                                    AND parcelasNotaFiscal.[ObjType] = boletos.[DocType] 
                                                    AND parcelasNotaFiscal.[InstlmntID] = boletos.[InstallmentID]
                                                  INNER JOIN [{DbName}]..[{companyLocalTable}] empresas WITH (NOLOCK) ON boletos.[CompanyID] = empresas.[ID]
                                              WHERE empresas.[CompanyDb] = ''{CompanyDb}''
                                              AND boletos.[Status] not in(4, 5, 12)
                                               AND notaDeDevolucao.[DocEntry] = {list_of_cols_val_tab_del}'
                                        
                                        SET @Query_Boe_Opens_Temp = @Query_Boe_Opens

								        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{DbName}', @DbName)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{SettingTable}', @SettingTable)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{BillOfExchangeTablee}', @BillOfExchangeTablee)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{billOfExchangeInstallmentTable}', @billOfExchangeInstallmentTable)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{companyLocalTable}', @companyLocalTable)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{list_of_cols_val_tab_del}', @list_of_cols_val_tab_del)
                        		        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{CompanyDb}', @CompanyDb)
                                        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, 'IfNull', 'IsNull')

								        INSERT INTO @tableTempQuantityBoeOpens2  exec (@Query_Boe_Opens)

								        SET @quantityBoeOpens = (SELECT QuantityBoeOpens FROM  @tableTempQuantityBoeOpens2)
                                        IF(@quantityBoeOpens = 0)
									    BEGIN

										    SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, 'INV', 'DPI')
										    SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{DbName}', @DbName)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{SettingTable}', @SettingTable)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{BillOfExchangeTablee}', @BillOfExchangeTablee)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{billOfExchangeInstallmentTable}', @billOfExchangeInstallmentTable)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{companyLocalTable}', @companyLocalTable)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{list_of_cols_val_tab_del}', @list_of_cols_val_tab_del)
                        		            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, '{CompanyDb}', @CompanyDb)
                                            SET @Query_Boe_Opens_Temp = REPLACE(@Query_Boe_Opens_Temp, 'IfNull', 'IsNull')
										    
										    INSERT INTO @tableTempQuantityBoeOpens2  exec (@Query_Boe_Opens_Temp)
										    SET @quantityBoeOpens = (SELECT Max(QuantityBoeOpens) FROM  @tableTempQuantityBoeOpens2)
									    END

						        END

                                IF @object_type = @OBJTYPE_FOR_RETURN_REQUEST AND @transaction_type = @transaction_type_add
                                BEGIN
								    DECLARE @tableTempQuantityBoeOpens3 table(QuantityBoeOpens int);
								    SET @Query_Boe_Opens =  'SELECT 
                                                  Count(''A'') AS QuantityBoeOpens 
                                                 FROM 
                                                  [{CompanyDb}]..[RRR1] pedidoDeDevolucao WITH (NOLOCK)
                                                  INNER JOIN [{CompanyDb}]..[ORRR] cabecalhoPedidoDevolucao On pedidoDeDevolucao.DocEntry = cabecalhoPedidoDevolucao.DocEntry
                                                  INNER JOIN [{CompanyDb}]..[INV1] notaFiscal WITH (NOLOCK) ON ( 
                                                    pedidoDeDevolucao.BaseEntry = notaFiscal.DocEntry 
                                                   AND pedidoDeDevolucao.BaseLine  = notaFiscal.LineNum 
                                                   AND pedidoDeDevolucao.BaseType  = notaFiscal.ObjType 
                                                  )
                                                  INNER JOIN [{CompanyDb}]..[INV6] parcelasNotaFiscal WITH (NOLOCK) ON notaFiscal.DocEntry = parcelasNotaFiscal.DocEntry
                                                  INNER JOIN (
                                                   SELECT ID = convert(int, T1_0.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_0.[DocEntry],
                                    	                T1_0.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_0.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                        
                                                   UNION ALL
                        
                                                   SELECT ID = convert(int, T1_1.ID),
                                    	                T1_0.[OurNumber],
                                    	                T1_0.[Comments],
                                    	                T1_0.[ControlKey], 
                                    	                T1_0.[ContractBank],
                                    	                T1_1.[DocEntry],
                                    	                T1_1.[InstallmentId],
                                    	                T1_0.[CompanyID],
                                    	                T1_0.[Status],
                                    	                T1_0.[Situation],
                                    	                T1_0.[ModeId],
                                    	                T1_0.[IsInstGrouped],
                                    	                T1_1.[DocType]
                                                   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                                                   INNER JOIN [{DbName}]..[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID]
                                                  ) boletos ON 
                                    	                parcelasNotaFiscal.[DocEntry] = boletos.[DocEntry] 
                                                    AND parcelasNotaFiscal.[ObjType] = boletos.[DocType] 
                                                    AND parcelasNotaFiscal.[InstlmntID] = boletos.[InstallmentID]
                                                  INNER JOIN [{DbName}]..[{companyLocalTable}] empresas WITH (NOLOCK) ON boletos.[CompanyID] = empresas.[ID]
                                              WHERE empresas.[CompanyDb] = ''{CompanyDb}''
                                              AND boletos.[Status] not in(4, 5, 12)
                                               AND pedidoDeDevolucao.[DocEntry] = {list_of_cols_val_tab_del}'

								    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{DbName}', @DbName)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{SettingTable}', @SettingTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{BillOfExchangeTablee}', @BillOfExchangeTablee)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{billOfExchangeInstallmentTable}', @billOfExchangeInstallmentTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{companyLocalTable}', @companyLocalTable)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{list_of_cols_val_tab_del}', @list_of_cols_val_tab_del)
                        		    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{CompanyDb}', @CompanyDb)
								    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, 'IfNull', 'IsNull')

								    INSERT INTO @tableTempQuantityBoeOpens3 exec (@Query_Boe_Opens)

								    SET @quantityBoeOpens = (SELECT QuantityBoeOpens FROM  @tableTempQuantityBoeOpens3)
                        
                                END

								IF @object_type = @OBJTYPE_FOR_LCM AND @transaction_type = @transaction_type_add
								BEGIN	
								    DECLARE @tableTempQuantityBoeOpens4 table(QuantityBoeOpens int);
                        
									SET @Query_Boe_Opens =  'SELECT 
										COUNT (*) AS QuantityBoeOpens
										 FROM [{CompanyDb}]..[OJDT] lcmCancel 
										    INNER JOIN (
										   SELECT ID = convert(int, T1_0.ID),
                                    				T1_0.[OurNumber],
                                    				T1_0.[Comments],
                                    				T1_0.[ControlKey], 
                                    				T1_0.[ContractBank],
                                    				T1_0.[DocEntry],
                                    				T1_0.[InstallmentId],
                                    				T1_0.[CompanyID],
                                    				T1_0.[Status],
                                    				T1_0.[Situation],
                                    				T1_0.[ModeId],
                                    				T1_0.[IsInstGrouped],
                                    				T1_0.[DocType]
										   FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
                        
										   UNION ALL
                        
										   SELECT ID = convert(int, T1_1.ID),
                                    				T1_0.[OurNumber],
                                    				T1_0.[Comments],
                                    				T1_0.[ControlKey], 
                                    				T1_0.[ContractBank],
                                    				T1_1.[DocEntry],
                                    				T1_1.[InstallmentId],
                                    				T1_0.[CompanyID],
                                    				T1_0.[Status],
                                    				T1_0.[Situation],
                                    				T1_0.[ModeId],
                                    				T1_0.[IsInstGrouped],
                                    				T1_1.[DocType]
												FROM [{DbName}]..[{BillOfExchangeTablee}] T1_0
												INNER JOIN [{DbName}]..[{billOfExchangeInstallmentTable}] T1_1 ON T1_1.[BoeId] = T1_0.[ID]
											 ) boletos ON(
														lcmCancel.TransId = boletos.DocEntry
														AND lcmCancel.ObjType = boletos.DocType
													 )
											 WHERE lcmCancel.[TransId] = (SELECT IsNull(MAX(T1.[StornoToTr]), 0) FROM [{CompanyDb}]..[OJDT] T1 WHERE T1.[TransId] = {list_of_cols_val_tab_del})
											 AND boletos.Status not in(4, 5, 12)'
									    
									    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{DbName}', @DbName)
									    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{CompanyDb}', @CompanyDb)
									    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{BillOfExchangeTablee}', @BillOfExchangeTablee)
									    SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{billOfExchangeInstallmentTable}', @billOfExchangeInstallmentTable)
                                        SET @Query_Boe_Opens = REPLACE(@Query_Boe_Opens, '{list_of_cols_val_tab_del}', @list_of_cols_val_tab_del)

									    INSERT INTO @tableTempQuantityBoeOpens4 exec (@Query_Boe_Opens)

									    SET @quantityBoeOpens = (SELECT QuantityBoeOpens FROM  @tableTempQuantityBoeOpens4)
										SET @mensagem_documento = 'Há Boletos NÃO CANCELADOS vinculados ao Lançamento Contábil que está sendo cancelada.';
								END

						        IF IsNull(@quantityBoeOpens, 0) > 0 AND (IsNull(@BloqueiaDevolucaoNota, 0) > 0 AND @object_type <> @OBJTYPE_FOR_LCM)
                                BEGIN
                                    SET @errorId = 1
                                    SET @errorMessage = @mensagem_documento
                                END
                            END
END";

        // Here too, C# fills only {nomeProcedure}; the procedure fills the other markers and turns
        // IfNull into IsNull. The invoice branch counts INV1 lines named, through BaseEntry,
        // BaseType and BaseLine, by another INV1 line whose DocEntry equals the key. The
        // credit-note and return-request branches do the same from RIN1 and RRR1 lines. The
        // credit-note branch has the same DPI rerun as the HANA script. The LCM branch takes the
        // OJDT entry whose TransId is the largest StornoToTr among entries with TransId equal to
        // the key, or 0 when there are none. It then matches boletos on DocEntry = TransId and
        // DocType = ObjType, and switches to the LCM message.
        return querySql
           .Replace("{nomeProcedure}", _procedureNome);
        }

        public override void Down()
        {
        }
    }
}
