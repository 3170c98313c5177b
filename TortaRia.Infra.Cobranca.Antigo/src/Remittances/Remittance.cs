/*
 * Maps a remittance header row and keeps its bill-of-exchange lines (Boes) and file lines (Files)
 * in step with it through table-adapter events. The constructor wires those events. After a
 * select, both child lists are reloaded by the header's ID. After an add or update, every child is
 * stamped with that ID and saved. Before a remove, every child is marked deleted and saved. Each
 * property reads or writes one TableAdapterField, and the query methods either filter headers by
 * contract, status and date or join bills to their remittance lines and header.
 */
using System;
using System.Collections.Generic;

using Nampula.DI;
using Nampula.Framework;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.Remittances
{
    /// <summary>
    /// Controlar empresas enviando remessas para o banco
    /// </summary>
    public class Remittance : TableAdapter
    {

        #region Definition Code
        public struct Definition
        {
            /// <summary>
            /// The name is built by DataBaseConstants.PrefixoDeTabela from "Remittance" and passed
            /// to the base by the constructor, so every query and save of this class targets it.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("Remittance");
        }
        #endregion

        #region Fields Code
        /// <summary>
        /// Each string is the column name handed to the matching TableAdapterField below, so
        /// changing one changes which database column that property reads and writes.
        /// </summary>
        public struct FieldsName
        {
            #region Default Fields
            public static readonly string ID = "ID";
            #endregion

            #region Fields
            public static readonly string Description = "Description";
            public static readonly string Date = "Date";
            public static readonly string ContractBank = "ContractBank";
            public static readonly string Status = "Status";
            public static readonly string UserName = "UserName";
            public static readonly string Action = "Action";
            public static readonly string DueDate = "DueDate";
            public static readonly string SequenceRemittance = "SequenceRemittance";
            public static readonly string DiscountComission = "DiscountComission";
            public static readonly string ErroProcessoVan = "ErroProcessoVan";
            public static readonly string LogProcessoVan = "LogProcessoVan";
            public static readonly string DescontoEmValor = "DescontoEmValor";
            public static readonly string TipoProtestoNegativacao = "TipoProtestoNegativacao";
            public static readonly string DiasProtestoNegativacao = "DiasProtestoNegativacao";
            public static readonly string NumeroDoContratoVendor = "NumeroDoContratoVendor";
            public static readonly string TaxaComprador = "TaxaComprador";
            public static readonly string TaxaVendedor = "TaxaVendedor";
            #endregion
        }

        /// <summary>
        /// Labels passed next to each column name when the fields are built; when adding a column,
        /// add an entry here and in FieldsName with the same member name.
        /// </summary>
        public struct DescriptionName
        {
            #region Default Field Names
            public static readonly string ID = "Código";
            #endregion

            #region Field Names
            public static readonly string Description = "Descrição";
            public static readonly string Date = "Data";
            public static readonly string ContractBank = "Contrato Bancário";
            public static readonly string Status = "Status";
            public static readonly string UserName = "Usuário";
            public static readonly string Action = "Ocorrência";
            public static readonly string DueDate = "Vencimento";
            public static readonly string SequenceRemittance = "Nr.Remessa";
            public static readonly string DiscountComission = "Desconto Comissionado";
            public static readonly string ErroProcessoVan = "Erro na Integração com a VAN";
            public static readonly string LogProcessoVan = "Log da Integração com a VAN";
            public static readonly string DescontoEmValor = "Desconto Em Valor";
            public static readonly string TipoProtestoNegativacao = "Tipo de Protesto ou Negativacao";
            public static readonly string DiasProtestoNegativacao = "Dias para Protesto ou Negativacao";
            public static readonly string NumeroDoContratoVendor = "Nr. do Contrato Vendor";
            public static readonly string TaxaComprador = "Taxa Comprador";
            public static readonly string TaxaVendedor = "Taxa  Vendedor";
            #endregion
        }
        #endregion

        #region Coleção de Fields

        /// <summary>
        /// Only ID is built with the extra size and flag arguments. The fields given a plain number
        /// instead of a DbType (Description 60, UserName 30, Action 3, LogProcessoVan 500,
        /// NumeroDoContratoVendor 30) are the ones behind string properties.
        /// </summary>
        TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, DescriptionName.ID, DbType.Int32, 11, 0, true, true);
        TableAdapterField m_Description = new TableAdapterField(FieldsName.Description, DescriptionName.Description, 60);
        TableAdapterField m_Date = new TableAdapterField(FieldsName.Date, DescriptionName.Date, DbType.DateTime);
        TableAdapterField m_ContractBank = new TableAdapterField(FieldsName.ContractBank, DescriptionName.ContractBank, DbType.Int32);
        TableAdapterField m_Status = new TableAdapterField(FieldsName.Status, DescriptionName.Status, DbType.Int32);
        TableAdapterField m_UserName = new TableAdapterField(FieldsName.UserName, DescriptionName.UserName, 30);
        TableAdapterField m_Action = new TableAdapterField(FieldsName.Action, DescriptionName.Action, 3);
        TableAdapterField m_DueDate = new TableAdapterField(FieldsName.DueDate, DescriptionName.DueDate, DbType.DateTime);
        TableAdapterField m_SequenceRemittance = new TableAdapterField(FieldsName.SequenceRemittance, DescriptionName.SequenceRemittance, DbType.Int32);
        TableAdapterField m_DiscountComission = new TableAdapterField(FieldsName.DiscountComission, DescriptionName.DiscountComission, System.Data.DbType.Decimal);
        TableAdapterField m_ErroProcessoVan = new TableAdapterField(FieldsName.ErroProcessoVan, DescriptionName.ErroProcessoVan, System.Data.DbType.Boolean);
        TableAdapterField m_LogProcessoVan = new TableAdapterField(FieldsName.LogProcessoVan, DescriptionName.LogProcessoVan, 500);
        TableAdapterField m_DescontoEmValor = new TableAdapterField(FieldsName.DescontoEmValor, DescriptionName.DescontoEmValor, System.Data.DbType.Boolean);
        TableAdapterField m_TipoProtestoNegativacao = new TableAdapterField(FieldsName.TipoProtestoNegativacao, DescriptionName.TipoProtestoNegativacao, DbType.Int32);
        TableAdapterField m_DiasProtestoNegativacao = new TableAdapterField(FieldsName.DiasProtestoNegativacao, DescriptionName.DiasProtestoNegativacao, DbType.Int32);
        TableAdapterField m_NumeroDoContratoVendor = new TableAdapterField(FieldsName.NumeroDoContratoVendor, DescriptionName.NumeroDoContratoVendor, 30);
        TableAdapterField m_TaxaComprador = new TableAdapterField(FieldsName.TaxaComprador, DescriptionName.TaxaComprador, System.Data.DbType.Decimal);
        TableAdapterField m_TaxaVendedor = new TableAdapterField(FieldsName.TaxaVendedor, DescriptionName.TaxaVendedor, System.Data.DbType.Decimal);

        #endregion

        #region Construtor

        /// <summary>
        /// The child lists start empty rather than null because every handler wired below calls
        /// methods on them straight away.
        /// </summary>
        public Remittance()
            : base(Definition.TableName, false)
        {
            Boes = new List<RemittanceBillOfExchange>();
            Files = new List<RemittanceFile>();
            // Add and update share one handler, so the children are saved after either kind of
            // header save.
            OnAfterAdd += new TableAdapterEventHandler(LotOfRemittance_OnAfterSave);
            OnAfterUpdate += new TableAdapterEventHandler(LotOfRemittance_OnAfterSave);
            // Select replaces both child lists, so lines added to them before a reload are lost
            // from this object.
            OnAfterSelect += new TableAdapterEventHandler(Remittance_OnAfterSelect);
            // Removal of the header is preceded by the deletion of its children, in the handler
            // below.
            OnBeforeRemove += new TableAdapterEventHandler(Remittance_OnBeforeRemove);
        }

        /// <summary>
        /// Marks every bill and file line as deleted before the header is removed, and saves both
        /// lists so the deletions are written.
        /// </summary>
        private void Remittance_OnBeforeRemove(object Sender, TableAdapterEventArgs e)
        {
            Boes.SetState(eState.Deleted);
            Files.SetState(eState.Deleted);

            // The save runs inside the before-remove event, so the child deletions are written
            // before the header's own removal continues; Boes go first, then Files, as in the save
            // handler.
            SaveLines(Boes);
            SaveLines(Files);
        }

        private void Remittance_OnAfterSelect(object Sender, TableAdapterEventArgs e)
        {
            // Loads every RemittanceBillOfExchange whose RemittanceID column equals this header's
            // ID and replaces the current list, dropping any unsaved lines it held.
            Boes = DbMeldeVel.GetAll<RemittanceBillOfExchange>(
                new KeyValuePair<string, object>(RemittanceBillOfExchange.FieldsName.RemittanceID, ID)
                );

            // Same lookup for RemittanceFile, keyed by its RemittanceId column.
            Files = DbMeldeVel.GetAll<RemittanceFile>(
                new KeyValuePair<string, object>(RemittanceFile.FieldsName.RemittanceId, ID)
                );
        }

        /// <summary>
        /// Overwrites each child's foreign key with the header's ID before saving, so lines
        /// appended to Boes or Files need not set it. With ID 12, every line ends up with 12.
        /// Because this runs on every update too, a child that pointed to another remittance is
        /// moved to this one.
        /// </summary>
        private void LotOfRemittance_OnAfterSave(object Sender, TableAdapterEventArgs e)
        {
            Boes.ForEach(l => l.RemittanceID = ID);
            Files.ForEach(f => f.RemittanceId = ID);

            SaveLines(Boes);
            SaveLines(Files);
        }



        #endregion
        #region Propriedades

        /// <summary>
        /// Id da remessa
        /// </summary>
        public int ID
        {
            get
            {
                return m_ID.GetInt32();
            }
            set
            {
                m_ID.Value = value;
            }
        }

        /// <summary>
        /// Descrição da remessa
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description.GetString();
            }
            set
            {
                m_Description.Value = value;
            }
        }

        /// <summary>
        /// Data da remessa
        /// </summary>
        public DateTime Date
        {
            get
            {
                return m_Date.GetDateTime();
            }
            set
            {
                m_Date.Value = value;
            }
        }

        /// <summary>
        /// ID do contrato bancário que o cliente possui com seu banco
        /// </summary>
        public int ContractBank
        {
            get
            {
                return m_ContractBank.GetInt32();
            }
            set
            {
                m_ContractBank.Value = value;
            }
        }

        /// <summary>
        /// Status da remessa
        /// </summary>
        public RemittanceStatusType Status
        {
            // The stored integer is cast without any check, so a stored 9 with no matching
            // RemittanceStatusType member still comes back as (RemittanceStatusType)9.
            get
            {
                return (RemittanceStatusType)m_Status.GetInt32();
            }
            set
            {
                // Written through To<int>() so that the getter's GetInt32 reads it back as the
                // enum's number.
                m_Status.Value = value.To<int>();
            }
        }

        /// <summary>
        /// Nome do usuário que criou a remessa
        /// </summary>
        public string UserName
        {
            get
            {
                return m_UserName.GetString();
            }
            set
            {
                m_UserName.Value = value;
            }
        }

        /// <summary>
        /// A ação que a remessa irá causar
        /// </summary>
        public string Action
        {
            get
            {
                return m_Action.GetString();
            }
            set
            {
                m_Action.Value = value;
            }
        }

        /// <summary>
        /// Data de vencimento da remessa
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                return m_DueDate.GetDateTime();
            }
            set
            {
                m_DueDate.Value = value;
            }
        }

        /// <summary>
        /// Numero de controle da remessa
        /// </summary>
        public int SequenceRemittance
        {
            get
            {
                return m_SequenceRemittance.GetInt32();
            }
            set
            {
                m_SequenceRemittance.Value = value.To<int>();
            }
        }

        /// <summary>
        /// Desconto comissionado
        /// </summary>
        public decimal DiscountComission
        {
            get
            {
                return m_DiscountComission.GetDecimal();
            }
            set
            {
                m_DiscountComission.Value = value;
            }
        }

        /// <summary>
        /// Indica se houve erro no processamento do DI com a Van
        /// </summary>
        public bool ErroProcessoVan
        {
            get
            {
                return m_ErroProcessoVan.GetBool();
            }
            set
            {
                m_ErroProcessoVan.Value = value;
            }
        }

        /// <summary>
        /// Log de erro no processamento do DI com a Van 
        /// </summary>
        public string LogProcessoVan
        {
            get
            {
                return m_LogProcessoVan.GetString();
            }
            set
            {
                m_LogProcessoVan.Value = value;
            }
        }

        /// <summary>
        /// Indica  em valor R$ o Desconto aplicado ao pagador
        /// </summary>
        public bool DescontoEmValor
        {
            get
            {
                return m_DescontoEmValor.GetBool();
            }
            set
            {
                m_DescontoEmValor.Value = value;
            }
        }
        /// <summary>
        /// Armazena o tipo de Protesto ou Baixa  
        /// </summary>
        public int TipoProtestoNegativacao
        {
            get
            {
                return m_TipoProtestoNegativacao.GetInt32();
            }
            set
            {
                m_TipoProtestoNegativacao.Value = value.To<int>();
            }
        }
        /// <summary>
        /// Armazena dias para Protesto ou Baixa 
        /// </summary>
        public int DiasProtestoNegativacao
        {
            get
            {
                return m_DiasProtestoNegativacao.GetInt32();
            }
            set
            {
                m_DiasProtestoNegativacao.Value = value.To<int>();
            }
        }
        /// <summary>
        /// Número do contrato particular do Vendor para cobrança
        /// </summary>
        public string NumeroDoContratoVendor
        {
            get
            {
                return m_NumeroDoContratoVendor.GetString();
            }
            set
            {
                m_NumeroDoContratoVendor.Value = value;
            }
        }
        /// <summary>
        /// Taxa Comprador para cobrança reversa
        /// </summary>
        public decimal TaxaComprador
        {
            get
            {
                return m_TaxaComprador.GetDecimal();
            }
            set
            {
                m_TaxaComprador.Value = value;
            }
        }
        /// <summary>
        /// Taxa Vendedor para cobrança reversa
        /// </summary>
        public decimal TaxaVendedor
        {
            get
            {
                return m_TaxaVendedor.GetDecimal();
            }
            set
            {
                m_TaxaVendedor.Value = value;
            }
        }

        #endregion

        #region Composition

        /// <summary>
        /// Bill lines of this remittance. The save, select and remove handlers all use this list,
        /// so keep it non-null; ForEach on a null list throws NullReferenceException.
        /// </summary>
        public List<RemittanceBillOfExchange> Boes
        {
            get;
            set;
        }

        /// <summary>
        /// File lines of this remittance, handled in every event exactly like Boes and bound by the
        /// same non-null rule.
        /// </summary>
        public List<RemittanceFile> Files
        {
            get;
            set;
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Obtém uma remessa por seu contrato do banco com o cliente.
        /// </summary>
        /// <param name="pContractBank">ID do contrato do banco com o cliente</param>
        /// <param name="pStatus">Status da remessa</param>
        /// <returns></returns>
        public List<Remittance> GetByContractBank(int pContractBank, RemittanceStatusType pStatus)
        {
            // Both conditions go into the query's Where collection, and FillCollection turns each
            // returned row into a Remittance. The status is passed as its int value, matching how
            // Status is stored.
            TableQuery lQuery = new TableQuery(this);

            lQuery.Where.Add(new QueryParam(m_ContractBank, pContractBank));
            lQuery.Where.Add(new QueryParam(m_Status, (int)pStatus));

            return FillCollection<Remittance>(GetData(lQuery).Rows);
        }

        /// <summary>
        /// Obtém uma remessa por seu contrato do banco com o cliente e pela data
        /// </summary>
        public List<Remittance> GetByContractBankAndDate(int pContractBank, RemittanceStatusType pStatus, DateTime date)
        {
            TableQuery lQuery = new TableQuery(this);

            lQuery.Where.Add(new QueryParam(m_ContractBank, pContractBank));
            lQuery.Where.Add(new QueryParam(m_Status, (int)pStatus));
            // Adds a Between bound on the Date column, from date.FirstHour() to date.LastHour(),
            // on top of the contract and status filters.
            lQuery.Where.Add(new QueryParam(m_Date, eCondition.Between, date.FirstHour(), date.LastHour()));

            return FillCollection<Remittance>(GetData(lQuery).Rows);
        }

        /// <summary>
        /// Pegar os titulos de uma remessa a partir da chave primaria informada
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public List<BillOfExchange> GetBOEs(int pID)
        {
            //Objetos a serem usados
            BillOfExchange lBillOfExchange = DbMeldeVel.CreateObject<BillOfExchange>();
            RemittanceBillOfExchange lRemittanceBillOfExchange = DbMeldeVel.CreateObject<RemittanceBillOfExchange>();

            // Three aliased queries: bills T0, remittance lines T1 and headers T2. Only T0 is
            // created with true, and the rows are filled as BillOfExchange objects.
            TableQuery lBillOfExchangeQuery = new TableQuery(lBillOfExchange, true, "T0");
            TableQuery lRemittanceBillOfExchangeQuery = new TableQuery(lRemittanceBillOfExchange, false, "T1");
            TableQuery lRemittanceQuery = new TableQuery(this, false, "T2");

            #region Join do Titulo com os Titulos da remessa , remessa e Titulo
            // The first parameter pairs the bill's ID with the line's BillOfExchangeID column. The
            // second pairs the line's RemittanceID with this header's ID column. Each becomes the
            // condition of one join below.
            QueryParam lBillOfExchangeID = new QueryParam(lBillOfExchange.GetTableField(BillOfExchange.FieldsName.ID));
            lBillOfExchangeID.Value1Column = new QueryParam(lRemittanceBillOfExchange.GetTableField(RemittanceBillOfExchange.FieldsName.BillOfExchangeID));

            QueryParam lRemittanceBillOfExchangeID = new QueryParam(lRemittanceBillOfExchange.GetTableField(RemittanceBillOfExchange.FieldsName.RemittanceID));
            lRemittanceBillOfExchangeID.Value1Column = new QueryParam(m_ID);

            //Join dos objetos
            lBillOfExchangeQuery.Joins.Add(new Join(lRemittanceBillOfExchangeQuery, new WhereCollection(lBillOfExchangeID)));
            // Both joins hang off the bill query, so a bill reaches its header only through a
            // remittance line.
            lBillOfExchangeQuery.Joins.Add(new Join(lRemittanceQuery, new WhereCollection(lRemittanceBillOfExchangeID)));
            #endregion

            // The filter compares the header's ID column with pID, not with this object's own ID
            // value. For pID 5 the result holds the bills joined to lines of remittance 5, one row
            // per matching line.
            lBillOfExchangeQuery.Where.Add(new QueryParam(m_ID, pID));

            return FillCollection<BillOfExchange>(GetData(lBillOfExchangeQuery).Rows);
        }

        
        /// <summary>
        /// Obtém os títulos de uma remessa com o id da linha e o valor da parcela
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="pCompanyDb"></param>
        /// <returns></returns>
        public DataTable GetBOEs(int pID, string pCompanyDb)
        {
            //Objetos a serem usados
            BillOfExchange lBillOfExchange = DbMeldeVel.CreateObject<BillOfExchange>();
            RemittanceBillOfExchange lRemittanceBillOfExchange = DbMeldeVel.CreateObject<RemittanceBillOfExchange>();

            // Builds the same three-table query as the other GetBOEs, but returns the raw
            // DataTable so that line columns can travel with the bill columns.
            TableQuery lBillOfExchangeQuery = new TableQuery(lBillOfExchange, true, "T0");
            TableQuery lRemittanceBillOfExchangeQuery = new TableQuery(lRemittanceBillOfExchange, false, "T1");
            TableQuery lRemittanceQuery = new TableQuery(this, false, "T2");


            // The line's own ID is selected under the alias LineId, so in the result it stands
            // apart from the bill's ID column; callers read it by that name.
            TableAdapterField lRemittanceBillOfExchangeID = lRemittanceBillOfExchange.Collumns[RemittanceBillOfExchange.FieldsName.ID];
            lRemittanceBillOfExchangeID.Alias = "LineId";

            lBillOfExchangeQuery.Fields.Add(lRemittanceBillOfExchangeID);

            // The installment value of each line is selected under its own column name.
            TableAdapterField lInstallmentValue = lRemittanceBillOfExchange.Collumns[RemittanceBillOfExchange.FieldsName.BoeInstallmentValue];

            lBillOfExchangeQuery.Fields.Add(lInstallmentValue);

            #region Join do Titulo com os Titulos da remessa , remessa e Titulo
            QueryParam lBillOfExchangeID = new QueryParam(lBillOfExchange.GetTableField(BillOfExchange.FieldsName.ID));
            lBillOfExchangeID.Value1Column = new QueryParam(lRemittanceBillOfExchange.GetTableField(RemittanceBillOfExchange.FieldsName.BillOfExchangeID));

            QueryParam lRemittanceBillOfExchangeRemittanceID = new QueryParam(lRemittanceBillOfExchange.GetTableField(RemittanceBillOfExchange.FieldsName.RemittanceID));
            lRemittanceBillOfExchangeRemittanceID.Value1Column = new QueryParam(m_ID);


            //Join dos objetos
            lBillOfExchangeQuery.Joins.Add(new Join(lRemittanceBillOfExchangeQuery, new WhereCollection(lBillOfExchangeID)));
            lBillOfExchangeQuery.Joins.Add(new Join(lRemittanceQuery, new WhereCollection(lRemittanceBillOfExchangeRemittanceID)));
            // Only the join added last, the one to the header, is switched to a left join; the
            // bill-to-line join keeps its default relationship. For pID 5 with two lines, two rows
            // come back, each holding bill columns, LineId and the installment value.
            lBillOfExchangeQuery.Joins[lBillOfExchangeQuery.Joins.Count - 1].RelationShip = eJoinRelationShip.LeftJoin;

            #endregion

            lBillOfExchangeQuery.Where.Add(new QueryParam(m_ID, pID));

            return GetData(lBillOfExchangeQuery);
        }

        #endregion
    }
}
