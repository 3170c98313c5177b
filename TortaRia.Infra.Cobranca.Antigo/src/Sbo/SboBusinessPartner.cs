/*
 * Maps business partner rows of the OCRD table onto typed properties, each backed by a
 * TableAdapterField that carries the column name, a display description and either a data type or
 * a string length. Callers construct the adapter, optionally naming a company database, then call
 * GetByKey with a card code. That call stores the code in the CardCode field before the base
 * lookup runs. The properties then read and write the field values.
 */
using Nampula.DI;
using System.Data;

namespace TortaRia.Infra.Cobranca.Antigo.Sbo
{
    public class SboBusinessPartner : TableAdapter
    {
        #region ClassMetadata
        /// <summary>
        /// Holds the table name passed to the base constructor.
        /// </summary>
        public struct Definition
        {
            public static readonly string TableName = "OCRD";
        }

        /// <summary>
        /// Column names matched member by member with the Portuguese labels in FieldsDescription. A
        /// new column needs an entry in both structs, plus a field and a property.
        /// </summary>
        public struct FieldsName
        {
            public static readonly string CardCode = "CardCode";
            public static readonly string CardName = "CardName";
            public static readonly string CardType = "CardType";
            public static readonly string DflBankKey = "DflBankKey";
            public static readonly string BankCode = "BankCode";
            public static readonly string DflBranch = "DflBranch";
            public static readonly string DflAccount = "DflAccount";
            public static readonly string BankCtlKey = "BankCtlKey";
        }

        public struct FieldsDescription
        {
            public static readonly string CardCode = "Codigo";
            public static readonly string CardName = "Nome do Parceiro";
            public static readonly string CardType = "Tipo";
            public static readonly string DflBankKey = "Banco Padrao Id";
            public static readonly string BankCode = "Banco Padrao Codigo";
            public static readonly string DflBranch = "Agencia Bancaria Padrao";
            public static readonly string DflAccount = "Contaa Bancaria Padrao";
            public static readonly string BankCtlKey = "Digito da Conta Bancária Padrao";
        }
        #endregion

        #region Properties

        /// <summary>
        /// The card code is the only field built with the positional form that passes
        /// DbType.String, length 15 and further arguments. The other string fields use the named
        /// strLenght parameter, and DflBankKey passes DbType.Int32 instead of a length.
        /// </summary>
        private readonly TableAdapterField m_CardCode = new TableAdapterField(FieldsName.CardCode, FieldsDescription.CardCode, DbType.String, 15, null, true, false);

        private readonly TableAdapterField m_CardName = new TableAdapterField(FieldsName.CardName, FieldsDescription.CardName, strLenght : 100);

        private readonly TableAdapterField m_CardType = new TableAdapterField(FieldsName.CardType, FieldsDescription.CardType, strLenght : 1);

        private readonly TableAdapterField m_DflBankKey = new TableAdapterField(FieldsName.DflBankKey, FieldsDescription.DflBankKey, DbType.Int32);

        private readonly TableAdapterField m_BankCode = new TableAdapterField(FieldsName.BankCode, FieldsDescription.BankCode, strLenght : 30);

        private readonly TableAdapterField m_DflBranch = new TableAdapterField(FieldsName.DflBranch, FieldsDescription.DflBranch, strLenght : 50);

        private readonly TableAdapterField m_DflAccount = new TableAdapterField(FieldsName.DflAccount, FieldsDescription.DflAccount, strLenght : 50);

        private readonly TableAdapterField m_BankCtlKey = new TableAdapterField(FieldsName.BankCtlKey, FieldsDescription.BankCtlKey, strLenght : 10);

        #endregion

        /// <summary>
        /// The base receives the OCRD table name from Definition, so every instance is bound to
        /// that table.
        /// </summary>
        public SboBusinessPartner() : base(SboBusinessPartner.Definition.TableName, false)
        {
            
        }

        public SboBusinessPartner(string pCompanyDb) : this()
        {
            // Assigned after the parameterless constructor has run, so the base is already set up
            // for OCRD when the database is chosen.
            DBName = pCompanyDb;
        }

        public bool GetByKey(string cardCode)
        {
            // The key must be set first because the base GetByKey takes no arguments. Its bool
            // result is passed through unchanged.
            CardCode = cardCode;
            return GetByKey();
        }

        public override void Create()
        {
            
       
        }

        public string CardCode
        {
            // Reads are converted through GetString, while writes store the given value as is.
            get { return m_CardCode.GetString(); }
            set { m_CardCode.Value = value; }
        }

        public string CardName
        {
            get { return m_CardName.GetString(); }
            set { m_CardName.Value = value; }
        }

        public string CardType
        {
            get { return m_CardType.GetString(); }
            set { m_CardType.Value = value; }
        }

        public int DflBankKey
        {
            // This is the only integer column, so it reads through GetInt32 rather than GetString.
            get { return m_DflBankKey.GetInt32(); }
            set { m_DflBankKey.Value = value; }
        }

        public string BankCode
        {
            get { return m_BankCode.GetString(); }
            set { m_BankCode.Value = value; }
        }

        public string DflBranch
        {
            get { return m_DflBranch.GetString(); }
            set { m_DflBranch.Value = value; }
        }

        public string DflAccount
        {
            get { return m_DflAccount.GetString(); }
            set { m_DflAccount.Value = value; }
        }

        public string BankCtlKey
        {
            get { return m_BankCtlKey.GetString(); }
            set { m_BankCtlKey.Value = value; }
        }

    }
}
