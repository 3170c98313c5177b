/*
 * Maps one reason row attached to a bank-return occurrence: an ID, the occurrence it belongs to
 * (ReturnOfBankOccId), a text code and a description. Each property reads or writes one
 * TableAdapterField built from a FieldsName column name and a FieldsDescription label, and the
 * constructor binds the class to Definition.TableName.
 */
using System;
using System.Text;

using Nampula.DI;

using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    /// <summary>
    /// Motivos das ocorrências dos retornos bancários
    /// </summary>
    public class ReturnBankOcurrenceReason : TableAdapter
    {
        #region Definition Code
        public struct Definition
        {
            /// <summary>
            /// Prefixed name of the table that this class reads and writes, passed to the base in
            /// the constructor.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ReturnBankOcurrenceReason");
            public static readonly string TableNameOld = DataBaseConstants.PrefixoDeTabela("OccurrenceReasons");
        }
        #endregion

        #region Fields Code
        public struct FieldsName
        {
            #region Default Fields
            public static readonly string ID = "ID";
            #endregion

            #region Fields
            public static readonly string ReturnOfBankOccId = "ReturnOfBankOccId";
            public static readonly string Code = "Code";
            public static readonly string Description = "Description";
            #endregion
        }

        public struct FieldsDescription
        {
            #region Default Fields
            public static readonly string ID = "Id";
            #endregion

            #region Fields
            public static readonly string ReturnOfBankOccId = "Id do Retorno";
            public static readonly string Code = "Id";
            public static readonly string Description = "Descrição da Ocorrência";
            #endregion
        }
        #endregion

        #region Coleção de Campos da Tabela

        TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, FieldsDescription.ID, System.Data.DbType.Int32, 11, 0, true, true);
        /// <summary>
        /// Integer link to the occurrence this reason belongs to; nothing in this class checks that
        /// it points to an existing row.
        /// </summary>
        TableAdapterField m_ReturnOfBankOccId = new TableAdapterField(FieldsName.ReturnOfBankOccId, FieldsDescription.ReturnOfBankOccId, System.Data.DbType.Int32);
        /// <summary>
        /// Code is stored as text, so a code such as "02" keeps its leading zero, unlike the
        /// integer ID and ReturnOfBankOccId.
        /// </summary>
        TableAdapterField m_Code = new TableAdapterField(FieldsName.Code, FieldsDescription.Code,  60);
        TableAdapterField m_Description = new TableAdapterField(FieldsName.Description, FieldsDescription.Description,  400);
        #endregion


        #region Construtor



        /// <summary>
        /// This class attaches no event handlers, so any add, update or remove involves this row
        /// alone as far as this code goes.
        /// </summary>
        public ReturnBankOcurrenceReason()
            : base(Definition.TableName, false)
        {
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// ID das ocorrências dos retornos bancários.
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
        /// Id do Retorno
        /// </summary>
        public int ReturnOfBankOccId
        {
            get
            {
                return m_ReturnOfBankOccId.GetInt32();
            }
            set
            {
               m_ReturnOfBankOccId.Value = value;
            }
        }

        /// <summary>
        /// Código da ocorrência
        /// </summary>
        public string Code
        {
            get
            {
                return m_Code.GetString();
            }
            set
            {
                m_Code.Value = value;
            }
        }

      

        /// <summary>
        /// Descrição da ocorrência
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
        #endregion
    }
}
