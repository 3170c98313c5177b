/*
 * Runs one-off schema and data migrations on the billing tables, each as its own static method
 * over the shared Connection.Instance. Most methods put the configured database name in double
 * quotes and, on SQL Server only, add one more dot, so the SQL targets "db".."table" (the default
 * schema) on SQL Server and "db"."table" on HANA; the text is then run through SqlServerExecute.
 * Other methods go through DbMeldeVel entity objects instead: they load records, change them and
 * write them back. Many methods turn a SqlException into a fixed message and rewrap any other
 * exception with only its message text. The class holds no state of its own.
 */
using Nampula.DI;
using Microsoft.Data.SqlClient;
using System;
using System.Linq;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Companies;
using TortaRia.Infra.Cobranca.Antigo.ContractsBanks;
using TortaRia.Infra.Cobranca.Antigo.Parameters;
using TortaRia.Infra.Cobranca.Antigo.Remittances;
using TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank;
using TortaRia.Infra.Cobranca.Antigo.Settings;

namespace TortaRia.Infra.Cobranca.Antigo
{
    /// <summary>
    /// Groups the migration steps as static methods; nothing here stores data between calls, so
    /// each method reads the connection or entities anew.
    /// </summary>
    class UpdateDataBaseContract
    {
        /// <summary>
        /// Keeps one remittance action per (ContractBankID, Code, Status) and marks the others
        /// inactive. For example, three actions sharing contract 4, code 2 and status 1 leave the
        /// first as enumerated active and set the other two inactive.
        /// </summary>
        public static void FixDuplicateAcetionsForVersion()
        {
            // Loads every action into memory and groups them in code; anonymous-type keys compare
            // the three members by value, so only exact matches fall into one group.
            var duplicados = DbMeldeVel
                .GetAll<ContractBankRemittanceAction>()
                .GroupBy(c => new
                {
                    c.ContractBankID,
                    c.Code,
                    c.Status
                })
                .Where(c => c.Count() > 1).ToList();

            // Stops early so SaveLines is never called with an empty list.
            if (!duplicados.Any())
            {
                return;
            }

            // Skip(1) spares the first element of each group, so which row survives depends on the
            // order GetAll returns.
            var actions = duplicados.SelectMany(c => c.Skip(1)).ToList();
            actions.SetState(eState.Inactive);
            // Writes back only the rows whose state was changed, not the kept ones.
            DbMeldeVel.SaveLines(actions);

        }

        /// <summary>
        /// Adds a unique index on (OurNumber, ContractBank) of the bill of exchange table, so no
        /// two bills under one contract can share OurNumber.
        /// </summary>
        public static void CreateConstrintInDb()
        {
            try
            {
                var tableBillOfExchanges = BillOfExchange.Definition.TableName;
                var conn = Connection.Instance;

                if (conn.IsHana)
                {
                    // The HANA branch issues CREATE UNIQUE INDEX directly with quoted identifiers
                    // and has no existence check like the SQL Server branch.
                    conn.SqlServerExecute("CREATE UNIQUE INDEX \"IX_BillOfExchange\" ON \"" + tableBillOfExchanges + "\" ( \"OurNumber\", \"ContractBank\")");
                }
                else
                {
                    // The sysindexes lookup by index name makes reruns on SQL Server a no-op once
                    // the index exists. IGNORE_DUP_KEY = OFF makes later duplicate inserts fail
                    // instead of being dropped. Building the index fails if existing rows already
                    // repeat a pair.
                    var queryCreateUniqueKeyVerification = @"IF NOT EXISTS(SELECT 1 FROM SYSINDEXES WHERE NAME ='IX_BillOfExchange')
                              BEGIN
                                BEGIN TRANSACTION
	                               CREATE UNIQUE NONCLUSTERED INDEX IX_BillOfExchange ON {0}
	                               ( OurNumber, ContractBank
	                                ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                    --ALTER TABLE dbo.BillOfExchange SET (LOCK_ESCALATION = TABLE)
                                COMMIT
                             END";
                    // Fills {0} with the bare table name, so the index is built in the database
                    // the connection is currently on.
                    queryCreateUniqueKeyVerification = string.Format(queryCreateUniqueKeyVerification, tableBillOfExchanges);
                    conn.SqlServerExecute(queryCreateUniqueKeyVerification);
                }
            }
            catch (SqlException e)
            {
                // Any SqlException, including the index build failing on existing duplicate pairs,
                // is replaced by this fixed message, and the original error text is not kept.
                throw new Exception("Existem boletos duplicados!!! procure o suporte para solucionar o problema.");
            }
            catch (Exception ex)
            {
                // Other exceptions are rethrown as a plain Exception that carries only the message
                // text.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// For each bank contract whose CorrespondingBank is 0, derives CorrespondingBankEnum from
        /// four boolean flags, then saves every contract whether or not it changed.
        /// </summary>
        public static void UpdateCorrespondingBankContract()
        {
            var contratos = DbMeldeVel.GetAll<ContractBank>();

            foreach (var conttractBank in contratos)
            {
                // Reloads the record by its key before its fields are read and changed.
                conttractBank.GetByKey();
                if (conttractBank.CorrespondingBank == 0)
                {
                    conttractBank.CorrespondingBank = 0;

                    // The four checks are independent and later ones overwrite earlier ones. A
                    // contract with both FdicCorrespondenteBradesco and
                    // SifraCorrespondenteBradesco set ends with the Sifra value, and one with no
                    // flag set keeps its enum as loaded.
                    if (conttractBank.FdicCorrespondenteBradesco)
                        conttractBank.CorrespondingBankEnum = ECorrespondingBank.FDicCorrespondingBank237;

                    if (conttractBank.NAFomentoMercantil)
                        conttractBank.CorrespondingBankEnum = ECorrespondingBank.NaFomentCorrespondingBank237;

                    if (conttractBank.LsInterbankCorrespondenteBradesco)
                        conttractBank.CorrespondingBankEnum = ECorrespondingBank.LsInterBankCorrespondingBank237;

                    if (conttractBank.SifraCorrespondenteBradesco)
                        conttractBank.CorrespondingBankEnum = ECorrespondingBank.SifraCorrespondingBank237;
                }

                // Update runs for every contract, including those skipped by the check above.
                conttractBank.Update();
            }
        }

        /// <summary>
        /// Sets the description of the corresponding bank with Id 1, if that row exists.
        /// </summary>
        public static void UpdateCorrespondingBankName()
        {
            // Loads all corresponding banks and filters in memory for Id 1.
            var bank = DbMeldeVel.GetAll<CorrespondingBank>().FirstOrDefault(x => x.Id == 1);

            if (bank == null)
            {
                // With no row of Id 1 there is nothing to rename, so the method ends without
                // error.
                return;
            }

            bank.GetByKey();

            bank.Description = "Banco SIFRA como correspondente Bradesco";
            // A failure in Update is caught and discarded, so the caller sees the method finish
            // normally either way.
            try
            {
                bank.Update();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Sets EnableNoteReturnLock to 1 only on settings rows where it is NULL. Rows already
        /// holding 0 or 1 are left as they are, so a rerun changes nothing.
        /// </summary>
        public static void UpdateSetingsEnableNoteReturnLock()
        {
            var conn = Connection.Instance;

            string query = "\"" + conn.ConnectionParameter.Database + "\"";
            string tableName = Setting.Defintion.TableName;

            // On SQL Server the extra dot here, plus the dot added below, gives "db".."table"; on
            // HANA the name stays "db"."table".
            if (!conn.IsHana)
            {
                query += ".";
            }

            conn.SqlServerExecute("UPDATE " + query + ".\"" + tableName + "\" set \"" + Setting.FieldsName.EnableNoteReturnLock + "\" = 1 where \"" + Setting.FieldsName.EnableNoteReturnLock + "\" IS NULL");
        }


        /// <summary>
        /// Same pattern as the previous method, but fills UpdatePaymentFormByUser with 0 where it
        /// is NULL.
        /// </summary>
        public static void UpdateSetingsUpdatePaymentFormByUser()
        {
            var conn = Connection.Instance;

            string query = "\"" + conn.ConnectionParameter.Database + "\"";
            string tableName = Setting.Defintion.TableName;

            if (!conn.IsHana)
            {
                query += ".";
            }

            conn.SqlServerExecute("UPDATE " + query + ".\"" + tableName + "\" set \"" + Setting.FieldsName.UpdatePaymentFormByUser + "\" = 0 where \"" + Setting.FieldsName.UpdatePaymentFormByUser + "\" IS NULL");
        }

        /// <summary>
        /// On SQL Server only, runs two T-SQL batches. The first fills the empty CardName of bills
        /// from each company's business partner table. The second copies document and partner
        /// fields from each bill into the return occurrences that point at it.
        /// </summary>
        public static void UpdateNewFieldsInBoeAndReturnBankOcurrences()
        {
            try
            {
                var conn = Connection.Instance;

                // HANA is skipped entirely, so these fields are not backfilled there.
                if (conn.IsHana)
                {
                    return;
                }

                // A hosted environment takes the database name from ConnectionParameter.CompanyDb;
                // otherwise it comes from a new DbMeldeVel instance's DataBaseName.
                var dbName = Connection.Instance.ConnectionParameter.IsHostedEnvironment ? Connection.Instance.ConnectionParameter.CompanyDb : new DbMeldeVel().DataBaseName;

                // The trailing dot joins with the dot in "{0}.{1}" in the templates to form
                // "db"..table.
                dbName = "\"" + dbName + "\".";

                var boleto = BillOfExchange.Definition.TableName;
                // Only the CompanyLocal name is quoted here; the other table names are placed
                // bare.
                var companylocal = "\"" + CompanyLocal.Definition.TableName + "\"";
                var occurenceTableName = ReturnBankOcurrence.Definition.TableName;

                // An outer cursor walks the distinct CompanyIds of bills with a NULL or empty
                // CardName and reads that company's CompanyDb from CompanyLocal. A missing
                // CompanyDb becomes 'X' through ISNULL and skips the company. For each matching
                // bill, sp_executesql reads CardName from that database's OCRD by CardCode through
                // an output parameter. @CardName is reset to NULL before each lookup, so an
                // unmatched CardCode writes NULL rather than the previous bill's name. Everything
                // commits as one transaction.
                var strSql = @"SET NOCOUNT ON;    
                                DECLARE @Db nvarchar(50),  
                                @CompanyId int, 
                                @SQL nvarchar(200),
                                @BoeId int,
                                @CardCode nvarchar(10),
                                @CardName nvarchar(100),
                                @ParameterList nvarchar(100); 

                                BEGIN

                                    BEGIN TRANSACTION;

                                    DECLARE BoeCompanyId CURSOR FOR   
                                            SELECT CompanyId  
                                            FROM {0}.{1} 
                                            WHERE Isnull([CardName],'') = ''
                                            group by CompanyId;  
  
                                        OPEN BoeCompanyId  
  
                                        FETCH NEXT FROM BoeCompanyId   
                                        INTO @CompanyId;

                                        WHILE @@FETCH_STATUS = 0  
                                        BEGIN  

                                            SET @Db = (SELECT CompanyDb from {0}.{2} where Id = @CompanyId);

											if(Isnull(@Db,'X') != 'X')
											begin
    
												DECLARE Boe CURSOR FOR   
												SELECT Id,CardCode 
												FROM {0}.{1} 
												WHERE Isnull([CardName],'') = ''
												and  CompanyId = @CompanyId;
 
  
												OPEN Boe  
												FETCH NEXT FROM Boe   
												INTO @BoeId,@CardCode;

												WHILE @@FETCH_STATUS = 0  
												BEGIN  

													SET @SQL='SELECT @CardName = CardName FROM '+@Db+'..OCRD Where CardCode = @CardCode'
													SET @ParameterList = '@CardName nvarchar(100) OUTPUT'
													SET @CardName = NULL;

													EXECUTE sp_executesql @SQL, N'@CardName nvarchar(100) output, @CardCode nvarchar(10)', @CardName output, @CardCode;



													   Update {0}.{1}  set [CardName] =@CardName
													   Where CompanyID=@CompanyId
													   and Id = @BoeId;


													   FETCH NEXT FROM Boe   
													INTO @BoeId,@CardCode;

												END;   											

												CLOSE Boe;  
												DEALLOCATE Boe;  
											END;

                                            FETCH NEXT FROM BoeCompanyId   
                                            INTO @CompanyId;

                                        END   
                                      COMMIT;
                                END;";

                // {0} is the quoted database prefix, {1} the bill table and {2} the quoted
                // CompanyLocal table.
                strSql = string.Format(strSql, dbName, boleto, companylocal);

                conn.SqlServerExecute(strSql);

                // A cursor walks occurrences that have a nonzero BillOfExchange but a NULL or zero
                // DocEntry. For each one it reads DocType, DocEntry, Document, InstallmentID,
                // CompanyID, CardCode and CardName from the bill with that Id and writes them into
                // the occurrence. For example, occurrence 8 pointing at bill 20 receives bill 20's
                // seven values.
                var strSql2 = @"SET NOCOUNT ON;  
  
                                    DECLARE 
                                        @OccurenceId int,
                                        @BoeId int,
                                        @DocType int,
                                        @DocEntry int,
                                        @Document nvarchar(10),
                                        @InstallmentID int,
                                        @CompanyID int,
                                        @CardCode nvarchar(10),
                                        @CardName nvarchar(100);

                                    BEGIN

                                        BEGIN TRANSACTION;

                                        DECLARE OccurrencesCur CURSOR FOR   
                                        SELECT Id ,BillOfExchange 
                                        FROM {0}.{2} 
                                        WHERE Isnull(BillOfExchange,0) <> 0
                                        AND   Isnull(DocEntry,0) =0;
  
                                        OPEN OccurrencesCur  
  
                                        FETCH NEXT FROM OccurrencesCur   
                                        INTO @OccurenceId,@BoeId;

                                        WHILE @@FETCH_STATUS = 0  
                                        BEGIN  

                                          select 
	                                          @DocType = DocType,
	                                          @DocEntry = DocEntry,
	                                          @Document=Document,
	                                          @InstallmentID=InstallmentID,
	                                          @CompanyID=CompanyID,
	                                          @CardCode=CardCode,
	                                          @CardName=CardName 
                                          from 
                                            {0}.{1} where Id = @BoeId;
 
                                           Update 
                                             {0}.{2}  
                                           set 
	                                         [DocType] =@DocType,
	                                         [DocEntry] = @DocEntry,
	                                         [Document] = @Document,
	                                         [InstallmentId] = @InstallmentID,
	                                         [CompanyId] = @CompanyID,
	                                         [CardCode] = @CardCode,
	                                         [CardName] = @CardName

                                           Where Id = @OccurenceId;
      

                                        FETCH NEXT FROM OccurrencesCur   
                                        INTO @OccurenceId,@BoeId;

                                        END   
                                          COMMIT;
                                          CLOSE OccurrencesCur;  
                                          DEALLOCATE OccurrencesCur;  
                                    END;";

                // Unlike the first batch, {2} here is the occurrence table.
                strSql2 = string.Format(strSql2, dbName, boleto, occurenceTableName);

                conn.SqlServerExecute(strSql2);

            }
            catch (SqlException e)
            {
                // A SqlException from either batch gives this same fixed message, so it does not
                // tell which batch failed.
                throw new Exception("Erro na atualização dos campos de Boleto na tabela [ReturnBankOcurrence] de Ocorrencias de Retorno de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sets IsProcessed on return occurrences from the Status of their return and from
        /// PayDocEntry.
        /// </summary>
        public static void UpdateNewFieldsInReturnBankOcurrences()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var occurenceTableName = ReturnBankOcurrence.Definition.TableName;

                var returnTableName = ReturnBank.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // Every occurrence whose return has Status 3 is marked processed, whatever its
                // PayDocEntry.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + occurenceTableName + "\" set \"IsProcessed\" = 1 where \"ReturnOfBank\" in (Select \"ID\" from " + query + ".\"" + returnTableName + "\" where \"Status\" = 3) ");
                // Below Status 3, an occurrence counts as processed only if it has a payment
                // document. For example, Status 2 with PayDocEntry 57 gives 1.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + occurenceTableName + "\" set \"IsProcessed\" = 1 where \"ReturnOfBank\" in (Select \"ID\" from " + query + ".\"" + returnTableName + "\" where \"Status\" < 3)  and \"PayDocEntry\" > 0");
                // Below Status 3 with PayDocEntry 0 it is marked unprocessed. Occurrences of
                // returns above Status 3, or with a NULL PayDocEntry, are not touched by any of
                // the three statements.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + occurenceTableName + "\" set \"IsProcessed\" = 0 where \"ReturnOfBank\" in (Select \"ID\" from " + query + ".\"" + returnTableName + "\" where \"Status\" < 3)  and \"PayDocEntry\" = 0");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na atualização dos campos de Boleto na tabela [ReturnBankOcurrence] de Ocorrencias de Retorno de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fills a missing ReturnDateFile on each return with the earliest OccurrenceDate among its
        /// occurrences.
        /// </summary>
        public static void UpdateReturnDateFileInReturnOfBank()
        {

            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var returnTableName = ReturnBank.Definition.TableName;

                var occurenceTableName = ReturnBankOcurrence.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // The correlated subquery names the outer table by its full qualified name to
                // reach its ID. With occurrences on the 5th and the 2nd, the 2nd is written. A
                // return with no occurrences gets NULL again, so it stays NULL and is picked up on
                // a later run.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + returnTableName + "\" SET \"ReturnDateFile\" = (SELECT MIN(T2.\"OccurrenceDate\") FROM  " + query + ".\"" + occurenceTableName + "\" T2 WHERE T2.\"ReturnOfBank\" = " + query + ".\"" + returnTableName + "\".ID)  WHERE \"ReturnDateFile\" IS NULL");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na atualização da data do arquivo na tabela [ReturnOfBank] de Retorno de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// On SQL Server only, adds a non-unique index on ReturnOfBank in the occurrence table;
        /// HANA returns without changes.
        /// </summary>
        public static void CreateIndexOnReturBankOcurrences()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var occurenceTableName = ReturnBankOcurrence.Definition.TableName;

                if (conn.IsHana)
                {
                    return;
                }
                else
                {
                    query += ".";

                    // The index name is checked in sysindexes first, so reruns do nothing. The
                    // table name is placed unquoted after "db"..
                    string createIndexSql = @"IF NOT EXISTS(SELECT 1 FROM SYSINDEXES WHERE NAME ='IdxReturnOfBankIdOnReturnBankOcurrence')
                      BEGIN
                        BEGIN TRANSACTION
                          CREATE INDEX IdxReturnOfBankIdOnReturnBankOcurrence ON " + query + @"." + occurenceTableName + @"(ReturnOfBank) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) COMMIT END";

                    conn.SqlServerExecute(createIndexSql);
                }
            }
            catch (Exception ex)
            {
                // Every failure, SQL or not, is rethrown with only its message text.
                throw new Exception(ex.Message);
            }
        }

        public static void CriarNovoBancoCorrespondenteBradesco()
        {
            try
            {
                // Builds a new CorrespondingBank through DbMeldeVel and lets its UpdateValues call
                // do the writing; any exception is rethrown with only its message.
                CorrespondingBank banco = DbMeldeVel.CreateObject<CorrespondingBank>();

                banco.UpdateValues();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Changes the UserName column of the Parameter table to NVARCHAR(100), using each engine's
        /// syntax.
        /// </summary>
        public static void AlterarTamanhoDoCampoUsuarioDaTabelaParameter()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var tableName = Parameter.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";

                    // SQL Server uses ALTER COLUMN; the statement fails if existing values no
                    // longer fit the new length.
                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER COLUMN \"UserName\" NVARCHAR(100)");
                }
                else
                {
                    // HANA puts the column and its new type in parentheses after ALTER.
                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER (\"UserName\" NVARCHAR(100))");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fills a missing DateCreate on bills with the earliest DateCreate among their history
        /// rows that have Status 1.
        /// </summary>
        public static void AtualizaDataDeCriacaoDoBoleto()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var tableName = BillOfExchange.Definition.TableName;

                var tableNameHist = BillOfExchangeHist.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // A bill with no history row of Status 1 gets NULL again, so it stays NULL. For
                // example, two matching history rows dated the 3rd and the 1st give the 1st.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + tableName + "\" SET \"DateCreate\" = (SELECT MIN(T2.\"DateCreate\") FROM  " + query + ".\"" + tableNameHist + "\" T2 WHERE T2.\"BillOfExchange\" = " + query + ".\"" + tableName + "\".ID and T2.\"Status\"= 1)  WHERE \"DateCreate\" IS NULL");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na atualização da data de çriação na tabela [BillOfExchange] de boleto de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static void RemoverBoletoTesteDoCobranca()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var tableName = BillOfExchange.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // The pattern has % on both sides, so it deletes every bill whose OurNumber
                // contains that text anywhere, not only exact matches.
                conn.SqlServerExecute("DELETE FROM  " + query + ".\"" + tableName + "\" WHERE \"OurNumber\" like '%Nosso%'");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro ao tentar excluir o boleto teste da tabela [BillOfExchange] de boleto de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Copies a description from the occurrence reasons into each return occurrence.
        /// </summary>
        public static void UpdateNewFieldsInReturnBankOcurrencesDescription()
        {

            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var occurenceTableName = ReturnBankOcurrence.Definition.TableName;

                var reasonoccurenceTableName = ReturnBankOcurrenceReason.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // The UPDATE has no WHERE, so it rewrites every occurrence. If several reasons
                // point at one occurrence, MAX keeps the one that sorts last; an occurrence with
                // no reason gets NULL, which replaces any description it had.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + occurenceTableName + "\" set \"" + ReturnBankOcurrence.FieldsName.Description + "\" = (Select Max(\"Description\") from " + query + ".\"" + reasonoccurenceTableName + "\" Where \"" + ReturnBankOcurrenceReason.FieldsName.ReturnOfBankOccId + "\" =  " + query + ".\"" + occurenceTableName + "\".\"" + ReturnBankOcurrence.FieldsName.ID + "\" )  ");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na atualização do campo [Description] na tabela [ReturnBankOcurrence] de Ocorrencias de Retorno de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same column widening as the Parameter method, applied to ParameterBillOfExchange.
        /// </summary>
        public static void AlterColumnUserNameInParameterBillOfExchange()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var tableName = ParameterBillOfExchange.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";

                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER COLUMN \"UserName\" NVARCHAR(100)");
                }
                else
                {
                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER (\"UserName\" NVARCHAR(100))");
                }
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na Alteração do campo [UserName] na tabela [ReturnBankOcurrence] de Ocorrencias de Retorno de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fills a missing TipoDataBaixaRetorno on contracts from UseCreditDateForPay cast to int.
        /// </summary>
        public static void AtualizaTipoDataBaixaRetornoNoContrato()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var contratoBancoTable = ContractBank.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";
                }

                // A source of 1 gives 1 and 0 gives 0. A NULL source leaves the target NULL, so
                // the row qualifies again on the next run.
                conn.SqlServerExecute("UPDATE " + query + ".\"" + contratoBancoTable + "\" set \"" + ContractBank.FieldsName.TipoDataBaixaRetorno + "\" = CAST(\"UseCreditDateForPay\" as int) where \"" + ContractBank.FieldsName.TipoDataBaixaRetorno + "\"  IS NULL");
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na atualização do campo [TipoDataBaixaRetorno] na tabela [ContractBank]");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Changes DiscountComission in the remittance table to decimal(16,6), which holds 6
        /// decimal places and up to 10 digits before the point.
        /// </summary>
        public static void AlterColumnDiscountComissionInRemittance()
        {
            try
            {
                var conn = Connection.Instance;

                var query = "\"" + conn.ConnectionParameter.Database + "\"";

                var tableName = Remittance.Definition.TableName;

                if (!conn.IsHana)
                {
                    query += ".";

                    // On SQL Server the ALTER fails if an existing value does not fit the new
                    // precision, and that SqlException becomes the message below.
                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER COLUMN \"" + Remittance.FieldsName.DiscountComission + "\" decimal(16,6)");
                }
                else
                {
                    conn.SqlServerExecute("ALTER TABLE " + query + ".\"" + tableName + "\" ALTER (\"" + Remittance.FieldsName.DiscountComission + "\" decimal(16,6))");
                }
            }
            catch (SqlException e)
            {
                throw new Exception("Erro na Alteração do campo [DiscountComission] na tabela [Remittance] de remessa de cobrança bancaria");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
