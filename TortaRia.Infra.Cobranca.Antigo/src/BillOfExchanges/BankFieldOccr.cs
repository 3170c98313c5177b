using TortaRia.Infra.Cobranca.Antigo.Common;
using TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank;
using Nampula.DI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Text;
using Nampula.Framework;

namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    /// <summary>
    /// Classe que representa a tabela TortaRia Field Occr
    /// </summary>
    public class BankFieldOccr : TableAdapter
    {
        /// <summary>
        /// Campos da tabela BankFieldOccr
        /// </summary>
        public struct Definition
        {
            /// <summary>
            /// Nome da tabela
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("BankFieldOccr");
        }

        /// <summary>
        /// Nomes de campos da tabela BankFieldOccr
        /// </summary>
        public struct FieldsName
        {
            /// <summary>
            /// Nome de campo do código do registro
            /// </summary>
            public static readonly string ID = "ID";
            /// <summary>
            /// Nome de campo do Código do banco
            /// </summary>
            public static readonly string BankCode = "BankCode";
            /// <summary>
            /// Nome de campo do campo do Layout de do banco
            /// </summary>
            public static readonly string BankField = "BankField";
            /// <summary>
            /// Nome de campo do campo da tabela de ocorrência
            /// </summary>
            public static readonly string OccrField = "OccrField";
        }

        /// <summary>
        /// Descrições de campos da tabela BankFieldOccr
        /// </summary>
        public struct FieldsDescription
        {
            /// <summary>
            /// Descrição de campo do ID
            /// </summary>
            public static readonly string ID = "ID";
            /// <summary>
            /// Descrição de campo do Código do banco
            /// </summary>
            public static readonly string BankCode = "BankCode";
            /// <summary>
            /// Descrição de campo do campo do Layout de do banco
            /// </summary>
            public static readonly string BankField = "BankField";
            /// <summary>
            /// Descrição de campo do campo da tabela de ocorrência
            /// </summary>
            public static readonly string OccrField = "OccrField";

        }

        private TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, FieldsDescription.ID, DbType.Int32, 11, 0, true, true);
        /// <summary>
        /// Three characters holds a bank code such as "001"; a longer code would exceed the column
        /// width.
        /// </summary>
        private TableAdapterField m_BankCode = new TableAdapterField(FieldsName.BankCode, FieldsDescription.BankCode, 3);
        /// <summary>
        /// Holds the literal field label from the bank's return layout, up to 100 characters,
        /// matched as text.
        /// </summary>
        private TableAdapterField m_BankField = new TableAdapterField(FieldsName.BankField, FieldsDescription.BankField, 100);
        /// <summary>
        /// Stores the name of a ReturnBankOcurrence column, so renaming that column's field name
        /// breaks existing mappings.
        /// </summary>
        private TableAdapterField m_OccrField = new TableAdapterField(FieldsName.OccrField, FieldsDescription.OccrField, 100);

        /// <summary> 
        /// Initialize the class 
        /// </summary> 
        public BankFieldOccr()
            : base(Definition.TableName, false)
        {
            // Turns on seeding, so the rows built in BankField_OnBeforeLoadValues are offered as
            // the table's default content.
            this.InicialValue = true;
            this.OnBeforeLoadValues += new TableAdapterEventHandler(BankField_OnBeforeLoadValues);
        }

        /// <summary> 
        /// Initialize the class and define the custom parameters 
        /// </summary> 
        /// <param name="pBankField">Valor com os campos customizados</param> 
        public BankFieldOccr(BankFieldOccr pBankField)
            : this()
        {
            // Copies the field values of pBankField into this instance after the default
            // constructor has set up seeding.
            this.CopyBy<BankFieldOccr>(pBankField);
        }

        /// <summary>
        /// Rebuilds the default rows each time values are about to load, so the list never
        /// accumulates duplicates across loads.
        /// </summary>
        private void BankField_OnBeforeLoadValues(object sender, TableAdapterEventArgs e)
        {
            // Replaced rather than appended to, so repeated loads start from an empty seed list.
            this.InicialValues = new List<TableAdapter>();
            // Two labels, "TIPO DE COBRANÇA" and "CARTEIRA", both map to TypeCollect, so either
            // label in a return file fills the same occurrence field.
            var vValues = new List<TableAdapter>()
            {
                new BankFieldOccr(){BankField = "TIPO DE COBRANÇA", OccrField = ReturnBankOcurrence.FieldsName.TypeCollect},
                new BankFieldOccr(){BankField = "TIPO DE COBRANÇA ANTERIOR", OccrField = ReturnBankOcurrence.FieldsName.TypeCollectPrev},
                new BankFieldOccr(){BankField = "VALOR DO LANÇAMENTO", OccrField = ReturnBankOcurrence.FieldsName.ValueRelease},
                new BankFieldOccr(){BankField = "IOF DO DESCONTO", OccrField = ReturnBankOcurrence.FieldsName.ValueIOF},
                new BankFieldOccr(){BankField = "JUROS DO DESCONTO", OccrField = ReturnBankOcurrence.FieldsName.ValueTax},
                new BankFieldOccr(){BankField = "CARTEIRA", OccrField = ReturnBankOcurrence.FieldsName.TypeCollect}

            };

            // Every seed row belongs to bank "001"; it is set through the column rather than the
            // property, to the same effect.
            vValues.ForEach(c => c.Collumns[FieldsName.BankCode].Value = "001");

            this.InicialValues.AddRange(vValues);
        }


        /// <summary>
        /// Retorna ou atribui o valor de ID
        /// </summary>
        public int Id
        {
            // Read back from the field; stays unset on new rows until the database assigns a key.
            get { return m_ID.GetInt32(); }
            set { m_ID.Value = value; }
        }
        /// <summary>
        /// Retorna ou atribui o valor de BankCode
        /// </summary>
        public string BankCode
        {
            get { return m_BankCode.GetString(); }
            set { m_BankCode.Value = value; }
        }
        /// <summary>
        /// Retorna ou atribui o valor de BankField
        /// </summary>
        public string BankField
        {
            get { return m_BankField.GetString(); }
            set { m_BankField.Value = value; }
        }
        /// <summary>
        /// Retorna ou atribui o valor de OccrField
        /// </summary>
        public string OccrField
        {
            get { return m_OccrField.GetString(); }
            set { m_OccrField.Value = value; }
        }
    }
}
