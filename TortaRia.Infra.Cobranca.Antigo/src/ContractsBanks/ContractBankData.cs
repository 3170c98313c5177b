/*
 * Maps rows of a prefixed table of description and value pairs that belong to a bank contract,
 * each row with its own integer ID. GetByKey loads one row by ID. GetByContract builds a
 * TableQuery filtered on the ContractBank column and turns the returned rows into ContractBankData
 * objects through FillCollection. Both rely on inherited TableAdapter members, which get the table
 * name from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    /// <summary>
    /// One instance stands for one description and value pair; a contract can own many, and
    /// GetByContract gathers them.
    /// </summary>
    public class ContractBankData : TableAdapter
    {
        #region Constantes

        /// <summary>
        /// Campos da tabela de dados do contrato bancário.
        /// </summary>
        #region FIELDS_NAMES

        public struct FieldsName
        {
            /// <summary>
            /// Column names used as the first argument of each field below.
            /// </summary>
            public static readonly string
                ID = "ID",
                ContractBank = "ContractBank",
                Description = "Description",
                Value = "Value";
        }

        #endregion

        /// <summary>
        /// Descrição dos campos da tabela de dados do contrato bancário.
        /// </summary>
        #region FIELDS_DESCRIPTION

        public struct DescriptionName
        {
            public static readonly string
                ID = "Código",
                ContractBank = "Contrato Bancário",
                Description = "Descrição",
                Value = "Valor";
        }

        #endregion

        public struct Definition
        {
            /// <summary>
            /// Computed once, when the struct is first used.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ContractBankData");
        }

        #endregion

        #region Construtores

        public ContractBankData()
            : base(Definition.TableName, false)
        { }

        public ContractBankData(ContractBankData pDataForBillOfExchange)
            : this()
        {
            // Chains to this() first so the base has the table name, then copies the source's
            // values.
            this.CopyBy<ContractBankData>(pDataForBillOfExchange);
        }

        #endregion

        #region Objetos de ligação

        /// <summary>
        /// Row key, declared with both trailing flags true, the same as m_Id in
        /// ContractBankCustomerIdBank. GetByKey sets it before the lookup.
        /// </summary>
        TableAdapterField m_ID = new TableAdapterField(
                FieldsName.ID,
                DescriptionName.ID,
                DbType.Int32,
                11,
                0,
                true,
                true
            );

        /// <summary>
        /// Owning contract number. GetByContract also passes this field object into QueryParam as
        /// the filter column.
        /// </summary>
        TableAdapterField m_ContractBank = new TableAdapterField(
               FieldsName.ContractBank,
               DescriptionName.ContractBank,
               DbType.Int32
           );

        /// <summary>
        /// Description text up to 100 wide, naming what the Value column holds.
        /// </summary>
        TableAdapterField m_Description = new TableAdapterField(
               FieldsName.Description,
               DescriptionName.Description,
               100
           );

        /// <summary>
        /// Column named Value. In the setters, m_Value.Value is the field's store, while the public
        /// property called Value is this class's column.
        /// </summary>
        TableAdapterField m_Value = new TableAdapterField(
              FieldsName.Value,
              DescriptionName.Value,
              100
          );

        #endregion

        #region Propridades

        /// <summary> 
        /// ID Contrato Bancário. 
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
        /// Contrato Bancário.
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
        /// Descrição.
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
        /// Valor.
        /// </summary>
        public string Value
        {
            get
            {
                return m_Value.GetString();
            }
            set
            {
                m_Value.Value = value;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Buascar os valores para o contrato bancário pela chave primária.
        /// </summary>
        /// <param name="pID">ID</param>
        /// <returns>Retorna o sucesso na busca.</returns>
        public bool GetByKey(int pID)
        {
            // Must be set before the parameterless lookup, which runs against the instance's
            // current key.
            this.ID = pID;

            // Passes the base lookup's success flag back as is.
            return this.GetByKey();
        }

        /// <summary>
        /// Busca os campos do contrato bancário.
        /// </summary>
        /// <param name="pContractBank">Contrato Bancário</param>
        /// <returns>Retorna a lista de campos do contrato</returns>
        public List<ContractBankData> GetByContract(int pContractBank)
        {
            // The query is built against this instance's table; the second argument is passed as
            // given.
            TableQuery query = new TableQuery(this, false);
            // Pairs the contract column with the requested number, so the filter compares
            // ContractBank to pContractBank.
            QueryParam param = new QueryParam(m_ContractBank, pContractBank);

            // This is the only condition added, so every row of that contract is selected, in
            // whatever order GetData returns them.
            query.Where.Add(param);

            // Example: GetByContract(5) selects the rows whose ContractBank is 5, and
            // FillCollection builds the returned list from them. This instance only serves as the
            // query source, and its own values are not part of the list.
            return FillCollection<ContractBankData>(this.GetData(query).Rows);
        }
        #endregion
    }
}
