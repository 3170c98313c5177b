/*
 * Maps a table that assigns a protest group to a business partner within a bank contract and a
 * company. Each row stores the contract id, the company id, the partner's code and name, and
 * InstructionProtestId, an integer whose description labels it the protest group. Unlike
 * InstructionProtest, no before-save handler is attached, so this class validates no field.
 */
using Nampula.DI;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;


namespace TortaRia.Infra.Cobranca.Antigo.InstructionsProtest
{
    /// <summary>
    /// Representa a tabela de fornecedores e grupo de protesto
    /// </summary>
    public class InstructionProtestPartner : TableAdapter
    {
        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("InstructionProtestPartner");
        }

        public struct FieldsName
        {
            public static readonly string Id = "Id";
            public static readonly string ContractBankId = "ContractBankId";
            public static readonly string CompanyId = "CompanyId";
            public static readonly string CardCode = "CardCode";
            public static readonly string CardName = "CardName";
            public static readonly string InstructionProtestId = "InstructionProtestId";
        }

        public struct DescriptionName
        {
            public static readonly string Id = "Código";
            public static readonly string ContractBankId = "Cod. do Contrato";
            public static readonly string CompanyId = "Cod. da Empresa";
            public static readonly string CardCode = "Cod. do Parceiro";
            public static readonly string CardName = "Parceiro de Negócio";
            public static readonly string InstructionProtestId = "Grupo de Protesto";
        }

        /// <summary>
        /// The constructor only passes the prefixed table name and false to the base; no event
        /// handlers are attached.
        /// </summary>
        public InstructionProtestPartner()
            : base(Definition.TableName, false) { }

        /// <summary>
        /// Only Id uses the longer constructor with 11, 0 and two true flags, the same arguments as
        /// the Id of InstructionProtest.
        /// </summary>
        private readonly TableAdapterField m_Id = new TableAdapterField(FieldsName.Id, DescriptionName.Id, DbType.Int32, 11, 0, true, true);
        private readonly TableAdapterField m_ContractBankId = new TableAdapterField(FieldsName.ContractBankId, DescriptionName.ContractBankId, DbType.Int32);
        private readonly TableAdapterField m_CompanyId = new TableAdapterField(FieldsName.CompanyId, DescriptionName.CompanyId, DbType.Int32);
        private readonly TableAdapterField m_InstructionProtestId = new TableAdapterField(FieldsName.InstructionProtestId, DescriptionName.InstructionProtestId, DbType.Int32);
        /// <summary>
        /// CardCode is sized 30 and CardName 100, per the lengths passed to these constructors.
        /// </summary>
        private readonly TableAdapterField m_CardCode = new TableAdapterField(FieldsName.CardCode, DescriptionName.CardCode, 30);
        private readonly TableAdapterField m_CardName = new TableAdapterField(FieldsName.CardName, DescriptionName.CardName, 100);

        public int Id
        {
            get { return m_Id.GetInt32(); }
            set { m_Id.Value = value; }
        }
        public int ContractBankId
        {
            get { return m_ContractBankId.GetInt32(); }
            set { m_ContractBankId.Value = value; }
        }
        public int CompanyId
        {
            get { return m_CompanyId.GetInt32(); }
            set { m_CompanyId.Value = value; }
        }
        public string CardCode
        {
            get { return m_CardCode.GetString(); }
            set { m_CardCode.Value = value; }
        }
        /// <summary>
        /// A plain integer with no check here, so zero or any other group id is stored as given.
        /// </summary>
        public int InstructionProtestId
        {
            get { return m_InstructionProtestId.GetInt32(); }
            set { m_InstructionProtestId.Value = value; }
        }
        /// <summary>
        /// CardName is stored alongside CardCode rather than looked up, so it keeps whatever text
        /// was set when the row was saved.
        /// </summary>
        public string CardName
        {
            get { return m_CardName.GetString(); }
            set { m_CardName.Value = value; }
        }

    }
}
