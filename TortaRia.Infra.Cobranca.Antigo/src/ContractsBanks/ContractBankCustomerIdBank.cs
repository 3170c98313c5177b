/*
 * Maps one row of a prefixed table that records, for a bank contract, a business partner's code
 * and name, its customer code at the company and at the bank, inclusion and exclusion data, a
 * state code (UF) and a recurrence id and status. The class declares only column names, labels,
 * TableAdapterField objects and typed properties. It has no methods of its own, so reading and
 * saving rely on inherited TableAdapter members. Each getter converts the stored Value with
 * GetInt32, GetString, GetBoolean or GetDateTime, and each setter stores what it receives.
 */
using System;
using System.Data;

using Nampula.DI;

using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    /// <summary>
    /// Built on TableAdapter like the other contract tables; the table name reaches the base
    /// through the default constructor.
    /// </summary>
    public class ContractBankCustomerIdBank : TableAdapter
    {
        #region Constantes

        public struct Definition
        {
            /// <summary>
            /// Computed once, when the struct is first used, and shared by every instance.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ContractBankCustomerIdBank");
        }

        /// <summary>
        /// Campos da tabela de códigos de cliente no banco.
        /// </summary>
        #region FIELDS_NAMES

        public struct FieldsName
        {
            /// <summary>
            /// Column names. Each is the first argument of one field below, so editing a value here
            /// retargets that field's column.
            /// </summary>
            public static readonly string
                Id = "Id",
                ContractBank = "ContractBank",
                CardCode = "CardCode",
                CardName = "CardName",
                CustomerIdBank = "CustomerIdBank",
                CustomerIdEmp = "CustomerIdEmp",
                DateOfInclusion = "DateOfInclusion",
                Excluded = "Excluded",
                DateOfExclusion = "DateOfExclusion",
                Uf = "Uf",
                RecorrenciaId = "RecorrenciaId",
                RecorrenciaStatus= "RecorrenciaStatus";
        }

        #endregion

        /// <summary>
        /// Descrição dos campos da tabela de códigos de cliente no banco.
        /// </summary>
        #region FIELDS_DESCRIPTION

        public struct DescriptionName
        {
            /// <summary>
            /// Labels, declared in a different order from FieldsName. This is harmless, because
            /// each field initializer picks its label by member name, not by position.
            /// </summary>
            public static readonly string
                Id = "Código",
                ContractBank = "Contrato Bancário",
                CardCode = "Código do Parceiro de Negócios",
                CardName = "Nome do Parceiro de Negócios",
                CustomerIdEmp = "Código de Cliente na Empresa",
                CustomerIdBank = "Código de Cliente no Banco",
                DateOfInclusion = "Data da Inclusão",
                Excluded = "Excluído",
                DateOfExclusion = "Data da Exclusão",
                Uf = "UF",
                RecorrenciaId = "Id da Recorrência",
                RecorrenciaStatus = "Status da Recorrência";
        }

        #endregion

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public ContractBankCustomerIdBank()
            : base(Definition.TableName, false)
        {
        }

        /// <summary>
        /// Construtor com cópia do objeto passado como parâmetro.
        /// </summary>
        /// <param name="contractBankCustomerIdBank">Objeto para ser copiado.</param>
        public ContractBankCustomerIdBank(ContractBankCustomerIdBank contractBankCustomerIdBank)
            : this()
        {
            // Runs after this() has set up the base with the table name, then copies the source's
            // field values onto the new instance.
            this.CopyBy(contractBankCustomerIdBank);
        }

        #endregion

        #region Campos

        /// <summary>
        /// Primary key. It is the only field here declared with both trailing flags set to true;
        /// the other integer columns pass just a name, a label and DbType.Int32.
        /// </summary>
        private readonly TableAdapterField m_Id = new TableAdapterField(
                FieldsName.Id,
                DescriptionName.Id,
                DbType.Int32,
                11,
                0,
                true, 
                true
            );

        /// <summary>
        /// Links the row to a bank contract. It is declared with only a DbType, unlike m_Id, and no
        /// lookup method in this class filters on it.
        /// </summary>
        private readonly TableAdapterField m_ContractBank = new TableAdapterField(
                FieldsName.ContractBank,
                DescriptionName.ContractBank,
                DbType.Int32
            );

        /// <summary>
        /// Partner code, stored as text up to the width of 20 given here.
        /// </summary>
        private readonly TableAdapterField m_CardCode = new TableAdapterField(
               FieldsName.CardCode,
               DescriptionName.CardCode, 
               20
           );

        /// <summary>
        /// Partner name, up to 100 wide. It is stored on this row beside the code, so it can differ
        /// from the name elsewhere if only one of them is updated.
        /// </summary>
        private readonly TableAdapterField m_CardName = new TableAdapterField(
            FieldsName.CardName,
            DescriptionName.CardName, 100
        );

        /// <summary>
        /// Customer code on the company side, up to 30 wide; CustomerIdBank holds the matching code
        /// on the bank side.
        /// </summary>
        private readonly TableAdapterField m_CustomerIdEmp = new TableAdapterField(
             FieldsName.CustomerIdEmp, DescriptionName.CustomerIdEmp, 30
        );

        /// <summary>
        /// Bank-side customer code, also 30 wide, so either code fits in the other's column.
        /// </summary>
        private readonly TableAdapterField m_CustomerIdBank = new TableAdapterField(
              FieldsName.CustomerIdBank, DescriptionName.CustomerIdBank, 30
        );

        /// <summary>
        /// Stored as DbType.Date, and exposed as DateTime? so an absent inclusion date can be
        /// represented.
        /// </summary>
        private readonly TableAdapterField m_DateOfInclusion = new TableAdapterField(
            FieldsName.DateOfInclusion,
            DescriptionName.DateOfInclusion,
            DbType.Date
        );

        /// <summary>
        /// Exclusion flag. Nothing in this class sets m_DateOfExclusion when it changes, so callers
        /// keep the flag and the date in step themselves.
        /// </summary>
        private readonly TableAdapterField m_Excluded = new TableAdapterField(
            FieldsName.Excluded,
            DescriptionName.Excluded,
            DbType.Boolean
        );

        /// <summary>
        /// Exclusion date, also nullable through its property. It is meaningful alongside Excluded,
        /// but this class does not enforce that.
        /// </summary>
        private readonly TableAdapterField m_DateOfExclusion = new TableAdapterField(
            FieldsName.DateOfExclusion,
            DescriptionName.DateOfExclusion,
            DbType.Date
        );

        /// <summary>
        /// State code column, only 4 wide, so longer text does not fit the declared size.
        /// </summary>
        private readonly TableAdapterField m_Uf = new TableAdapterField(
            FieldsName.Uf,
            DescriptionName.Uf,
            4
        );

        /// <summary>
        /// Recurrence identifier, kept as text up to 200 wide rather than as a number.
        /// </summary>
        private readonly TableAdapterField m_RecorrenciaId = new TableAdapterField(
                    FieldsName.RecorrenciaId,
                    DescriptionName.RecorrenciaId,
                    200
            );

        /// <summary>
        /// Recurrence status, held as a plain Int32. No enum is defined for it in this class, so
        /// callers interpret the numbers.
        /// </summary>
        private readonly TableAdapterField m_RecorrenciaStatus = new TableAdapterField(
            FieldsName.RecorrenciaStatus,
            DescriptionName.RecorrenciaStatus,
            DbType.Int32
        );

        #endregion

        #region Propriedades

        /// <summary>
        /// Id do cliente. Chave Primária.
        /// </summary>
        public int Id
        {
            // Reads the key through GetInt32.
            get => m_Id.GetInt32();
            set => m_Id.Value = value;
        }

        /// <summary>
        /// Contrato bancário.
        /// </summary>
        public int ContractBank
        {
            // Contract number, read as an int.
            get => m_ContractBank.GetInt32();
            set => m_ContractBank.Value = value;
        }

        /// <summary>
        /// Código do parceiro de negócio na empresa.
        /// </summary>
        public string CardCode
        {
            // Partner code as text.
            get => m_CardCode.GetString();
            set => m_CardCode.Value = value;
        }

        /// <summary>
        /// Nome do parceiro de negócio na empresa.
        /// </summary>
        public string CardName
        {
            get => m_CardName.GetString();
            set => m_CardName.Value = value;
        }

        /// <summary>
        /// Código do cliente na empresa.
        /// </summary>
        public string CustomerIdEmp
        {
            // Company-side code as text.
            get => m_CustomerIdEmp.GetString();
            set => m_CustomerIdEmp.Value = value;
        }

        /// <summary>
        /// Código do cliente no banco.
        /// </summary>
        public string CustomerIdBank
        {
            // Bank-side code as text.
            get => m_CustomerIdBank.GetString();
            set => m_CustomerIdBank.Value = value;
        }

        /// <summary>
        /// Data da inclusão. 
        /// </summary>
        public DateTime? DateOfInclusion
        {
            // Returned as DateTime?, so callers must handle a missing date.
            get => m_DateOfInclusion.GetDateTime();
            set => m_DateOfInclusion.Value = value;
        }

        /// <summary>
        /// Boleano que diz se o código do cliente foi apagado.
        /// </summary>
        public bool Excluded
        {
            // GetBoolean gives a plain bool for the exclusion flag.
            get => m_Excluded.GetBoolean();
            set => m_Excluded.Value = value;
        }

        /// <summary>
        /// Data da exclusão do código do cliente.
        /// </summary>
        public DateTime? DateOfExclusion
        {
            // Returned as DateTime?, like the inclusion date.
            get => m_DateOfExclusion.GetDateTime();
            set => m_DateOfExclusion.Value = value;
        }

        /// <summary>
        /// UF do Beneficiário Final.
        /// </summary>
        public string Uf
        {
            // State code as stored.
            get => m_Uf.GetString();
            set => m_Uf.Value = value;
        }

        /// <summary>
        /// Propriedade que armazena o ID da recorrência no PIX.
        /// </summary>
        public string RecorrenciaId
        {
            // Text identifier, so any non-numeric form is kept.
            get => m_RecorrenciaId.GetString();
            set => m_RecorrenciaId.Value = value;
        }

        /// <summary>
        /// Propriedade que armazena o Status da recorrência no PIX.
        /// </summary>
        public int RecorrenciaStatus
        {
            // Status read as int; the setter stores the number unchecked.
            get => m_RecorrenciaStatus.GetInt32();
            set => m_RecorrenciaStatus.Value = value;
        }
        #endregion
    }
}
