/*
 * Maps one row of a prefixed table that pairs a bank contract with a company and stores that
 * pairing's payment method, bank branch, bank account and accounting account codes. Each column is
 * a TableAdapterField built from a FieldsName column name and a FieldsDescription label, and each
 * public property converts to and from that field's Value. GetByKey fills both integer key
 * properties before it calls the inherited parameterless GetByKey, so the lookup runs against the
 * values just set.
 */
using System;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    /// <summary>
    /// The base TableAdapter gets the table name through the constructor. Everything declared here
    /// is a column, a label, the table name or a typed wrapper over a column.
    /// </summary>
    public class ContractBankCompany : TableAdapter
    {
        #region Constantes

        /// <summary>
        /// Campos da tabela de cobrança bancária da empresa.
        /// </summary>
        #region FIELDS_NAMES

        public struct FieldsName
        {
            /// <summary>
            /// Column names as stored in the table. Each one is the first argument of the matching
            /// TableAdapterField below, so changing a value here changes which column that field
            /// refers to.
            /// </summary>
            public static readonly string
                ContractBank = "ContractBank",
                CompanyID = "CompanyID",
                PayMethCode = "PayMethCode",
                AccountDown = "AccountDown",
                AccountDiscount = "AccountDiscount",
                AgenciaBanco = "AgenciaBanco",
                ContaBanco = "ContaBanco",
                ContaContabilBanco = "ContaContabilBanco";
        }

        #endregion

        /// <summary>
        /// Descrição dos campos da tabela da empresa.
        /// </summary>
        #region FIELDS_DESCRIPTION

        public struct FieldsDescription
        {
            /// <summary>
            /// Readable labels, passed as the second argument of each TableAdapterField. Changing
            /// one alters only the label, never the column name.
            /// </summary>
            public static readonly string
                ContractBank = "Contrato Bancário",
                CompanyID = "Empresa",
                PayMethCode = "Forma de Pagamento",
                AccountDown = "Conta Contábil de Baixa",
                AccountDiscount = "Conta de Desconto",
                AgenciaBanco = "Agência",
                ContaBanco = "Conta Bancária",
                ContaContabilBanco = "Conta Contábil do banco";
        }

        #endregion

        public struct Definition
        {
            /// <summary>
            /// Static readonly, so the prefixed name is computed once, when the struct is first
            /// used. Every instance's constructor then reuses it.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ContractBankCompany");
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Passes the prefixed table name and false to the base. The copy constructor chains here,
        /// so every instance starts from this setup.
        /// </summary>
        public ContractBankCompany()
            : base(Definition.TableName, false)
        { }

        public ContractBankCompany(ContractBankCompany pContractBankConfiguration)
            : this()
        {
            // Runs after the default constructor has handed the table name to the base, then
            // copies the source's field values onto this instance.
            this.CopyBy<ContractBankCompany>(pContractBankConfiguration);
        }

        #endregion

        #region Objetos de ligação

        /// <summary>
        /// First key column. GetByKey sets it together with m_CompanyID, and both are declared with
        /// the same size and flag arguments, unlike the text columns below, which only give a
        /// length.
        /// </summary>
        TableAdapterField m_ContractBank = new TableAdapterField(
                FieldsName.ContractBank,
                FieldsDescription.ContractBank, 
                DbType.Int32, 
                11, 
                0, 
                true, 
                false
            );

        /// <summary>
        /// Second half of the pair that GetByKey fills; its constructor arguments mirror
        /// m_ContractBank.
        /// </summary>
        TableAdapterField m_CompanyID = new TableAdapterField(
               FieldsName.CompanyID,
               FieldsDescription.CompanyID, 
               DbType.Int32, 
               11, 
               0, 
               true, 
               false
           );

        /// <summary>
        /// Text columns such as this one and the account columns below pass only a name, a label
        /// and a width of 15.
        /// </summary>
        TableAdapterField m_PayMethCode = new TableAdapterField(
               FieldsName.PayMethCode,
               FieldsDescription.PayMethCode, 
               15
           );

        TableAdapterField m_AccountDown = new TableAdapterField(
               FieldsName.AccountDown,
               FieldsDescription.AccountDown, 
               15
           );

        TableAdapterField m_AccountDiscount = new TableAdapterField(
              FieldsName.AccountDiscount,
              FieldsDescription.AccountDiscount, 
              15
          );

        TableAdapterField m_AgenciaBanco = new TableAdapterField(
              FieldsName.AgenciaBanco,
              FieldsDescription.AgenciaBanco, 
              15
          );

        TableAdapterField m_ContaBanco = new TableAdapterField(
              FieldsName.ContaBanco,
              FieldsDescription.ContaBanco, 
              15
          );

        TableAdapterField m_ContaContabilBanco = new TableAdapterField(
              FieldsName.ContaContabilBanco,
              FieldsDescription.ContaContabilBanco, 
              15
          );
        #endregion

        #region Propridades

        /// <summary> 
        ///  Id do contrato bancário. 
        /// </summary>
        public int ContractBank
        {
            get
            {
                // GetInt32 turns the stored object into a plain int for callers.
                return m_ContractBank.GetInt32();
            }
            set
            {
                // Stores the int as given; nothing here checks that the contract exists.
                m_ContractBank.Value = value;
            }
        }

        /// <summary> 
        /// Id da empresa.
        /// </summary>
        public int CompanyID
        {
            get
            {
                return m_CompanyID.GetInt32();
            }
            set
            {
                m_CompanyID.Value = value;
            }
        }

        /// <summary> 
        /// Código da forma de pagamento.
        /// </summary>
        public string PayMethCode
        {
            get
            {
                // Returned through GetString rather than as the raw object held in Value.
                return m_PayMethCode.GetString();
            }
            set
            {
                m_PayMethCode.Value = value;
            }
        }

        /// <summary> 
        /// Conta de baixa.
        /// </summary>
        public string AccountDown
        {
            get
            {
                return m_AccountDown.GetString();
            }
            set
            {
                m_AccountDown.Value = value;
            }
        }

        /// <summary> 
        /// Conta de Desconto.
        /// </summary>
        public string AccountDiscount
        {
            // Discount account code; same read and write pattern as AccountDown.
            get { return m_AccountDiscount.GetString(); }
            set { m_AccountDiscount.Value = value; }
        }

        /// <summary> 
        /// Agencia Banco.
        /// </summary>
        public string AgenciaBanco
        {
            // Branch code of the bank, kept as text so any leading characters survive.
            get { return m_AgenciaBanco.GetString(); }
            set { m_AgenciaBanco.Value = value; }
        }

        /// <summary> 
        /// Conta Banco.
        /// </summary>
        public string ContaBanco
        {
            // Bank account number, kept as text for the same reason as the branch.
            get { return m_ContaBanco.GetString(); }
            set { m_ContaBanco.Value = value; }
        }

        /// <summary> 
        /// Conta contábil do banco.
        /// </summary>
        public string ContaContabilBanco
        {
            // Accounting account linked to the bank, as opposed to the write-off account in
            // AccountDown.
            get { return m_ContaContabilBanco.GetString(); }
            set { m_ContaContabilBanco.Value = value; }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Busca a empresa para o contrato bancário pela chave primária.
        /// </summary>
        /// <param name="pContract">ID do contrato configurado.</param>
        /// <param name="pCompanyID">ID da Empresa</param>
        /// <returns>Retorna o sucesso na busca.</returns>
        public bool GetByKey(int pContract, int pCompanyID)
        {
            // Both key properties must be assigned before the base lookup. Setting only one would
            // leave the other holding whatever value the instance had before.
            this.ContractBank = pContract;
            this.CompanyID = pCompanyID;

            // Returns the base lookup's success flag unchanged. Example: GetByKey(3, 1) sets
            // ContractBank to 3 and CompanyID to 1, then reports whether a row for that pair was
            // found.
            return this.GetByKey();
        }
        #endregion
    }
}
