using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.DI;
using Nampula.Framework;
using System.Collections.Generic;
using System.Data;

namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    /// <summary>
    /// Classe que representa a tabela BANKMODES 
    /// </summary>
    public class BankMode : TableAdapter
    {
        /// <summary>
        /// Campos da tabela BANKMODES
        /// </summary>
        public struct Definition
        {
            /// <summary>
            /// Nome da tabela
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("BankMode");
        }
        /// <summary>
        /// Nomes de campos da tabela BANKMODES
        /// </summary>
        public struct FieldsName
        {
            /// <summary>
            /// Nome de campo de ID
            /// </summary>
            public static readonly string ID = "ID";
            /// <summary>
            /// Nome de campo de Banco
            /// </summary>
            public static readonly string BankCode = "BankCode";
            /// <summary>
            /// Nome de campo de Tipo de Cobrança
            /// </summary>
            public static readonly string TypeCollect = "TypeCollect";
            /// <summary>
            /// Nome de campo de Descrição
            /// </summary>
            public static readonly string TypeCollectDesc = "TypeCollectDesc";
            /// <summary>
            /// Nome de campo de Modalidade
            /// </summary>
            public static readonly string ModeId = "ModeId";
        }
        /// <summary>
        /// Descrições de campos da tabela BANKMODES
        /// </summary>
        public struct FieldsDescription
        {
            /// <summary>
            /// Descrição de campo de ID
            /// </summary>
            public static readonly string ID = "ID";
            /// <summary>
            /// Descrição de campo de Banco
            /// </summary>
            public static readonly string BankCode = "Banco";
            /// <summary>
            /// Descrição de campo de Tipo de Cobrança
            /// </summary>
            public static readonly string TypeCollect = "Tipo de Cobrança";
            /// <summary>
            /// Descrição de campo de Descrição
            /// </summary>
            public static readonly string TypeCollectDesc = "Descrição";
            /// <summary>
            /// Descrição de campo de Modalidade
            /// </summary>
            public static readonly string ModeId = "Modalidade";
        }

        private TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, FieldsDescription.ID, DbType.Int32, 11, 0, true, true);
        /// <summary>
        /// Bank code of three characters; "001" and "341" are the seeded banks.
        /// </summary>
        private TableAdapterField m_BankCode = new TableAdapterField(FieldsName.BankCode, FieldsDescription.BankCode, 3);
        /// <summary>
        /// The bank's collection-type code kept as text, so "4" and "04" count as different values.
        /// </summary>
        private TableAdapterField m_TypeCollect = new TableAdapterField(FieldsName.TypeCollect, FieldsDescription.TypeCollect, 20);
        private TableAdapterField m_TypeCollectDesc = new TableAdapterField(FieldsName.TypeCollectDesc, FieldsDescription.TypeCollectDesc, 100);
        /// <summary>
        /// Stores the BoeModeEnum value as an integer; reordering or renumbering that enum changes
        /// what stored rows mean.
        /// </summary>
        private TableAdapterField m_ModeId = new TableAdapterField(FieldsName.ModeId, FieldsDescription.ModeId, DbType.Int32);

        /// <summary> 
        /// Initialize the class 
        /// </summary> 
        public BankMode()
            : base(Definition.TableName, false)
        {
            // Turns on seeding of the default modes built in BankMode_OnBeforeLoadValues.
            this.InicialValue = true;
            this.OnBeforeLoadValues += new TableAdapterEventHandler(BankMode_OnBeforeLoadValues);
        }

        /// <summary> 
        /// Initialize the class and define the custom parameters 
        /// </summary> 
        /// <param name="pBankMode">Parametros customizados do banco</param> 
        public BankMode(BankMode pBankMode)
            : this()
        {
            // Copies pBankMode's field values after the default constructor has registered the
            // seeding handler.
            this.CopyBy<BankMode>(pBankMode);
        }

        /// <summary>
        /// Builds the default collection types per bank; the list is recreated on each load so
        /// entries never pile up.
        /// </summary>
        private void BankMode_OnBeforeLoadValues(object Sender, TableAdapterEventArgs e)
        {
            this.InicialValues = new List<TableAdapter>();
            // Type code "4" appears for both banks, so a lookup needs both BankCode and
            // TypeCollect to find one row. Codes "1", "7" and "8" of bank "001" all resolve to
            // Normal mode.
            var vValues = new List<TableAdapter>()
            {
                new BankMode(){TypeCollect = "1",TypeCollectDesc = "Simples",ModeIdEnum = BoeModeEnum.Normal,BankCode="001"},
                new BankMode(){TypeCollect = "2",TypeCollectDesc = "Vinculada",ModeIdEnum = BoeModeEnum.Linked,BankCode="001"},
                new BankMode(){TypeCollect = "4",TypeCollectDesc = "Descontada",ModeIdEnum = BoeModeEnum.Discounting,BankCode="001"},
                new BankMode(){TypeCollect = "7",TypeCollectDesc = "Simples Cart. 17",ModeIdEnum = BoeModeEnum.Normal,BankCode="001"},
                new BankMode(){TypeCollect = "8",TypeCollectDesc = "Vendor",ModeIdEnum = BoeModeEnum.Normal,BankCode="001"},
                new BankMode(){TypeCollect = "4",TypeCollectDesc = "Descontada",ModeIdEnum = BoeModeEnum.Discounting,BankCode="341"}

            };

            this.InicialValues.AddRange(vValues);
        }

        /// <summary>
        /// Retorna ou atribui o valor de ID
        /// </summary>
        public int Id
        {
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
        /// Retorna ou atribui o valor de TypeCollect
        /// </summary>
        /// <remarks>
        /// Tipo de Cobrança
        /// </remarks>
        public string TypeCollect
        {
            get { return m_TypeCollect.GetString(); }
            set { m_TypeCollect.Value = value; }
        }
        /// <summary>
        /// Retorna ou atribui o valor de TypeCollectDesc
        /// </summary>
        /// <remarks>
        /// Descrição
        /// </remarks>
        public string TypeCollectDesc
        {
            get { return m_TypeCollectDesc.GetString(); }
            set { m_TypeCollectDesc.Value = value; }
        }
        /// <summary>
        /// Retorna ou atribui o valor de ModeId
        /// </summary>
        /// <remarks>
        /// Modalidade
        /// </remarks>
        public int ModeId
        {
            // Returns the raw stored number; ModeIdEnum gives the same value as a BoeModeEnum.
            get { return m_ModeId.GetInt32(); }
            set { m_ModeId.Value = value; }
        }

        /// <summary>
        /// Typed view over ModeId; reading it casts any stored integer, even one without a named
        /// enum member.
        /// </summary>
        public BoeModeEnum ModeIdEnum
        {
            get
            {
                return (BoeModeEnum)this.ModeId;
            }

            set
            {
                // Stores the enum's underlying integer, so the column holds numbers, not names.
                this.ModeId = ConvertExtentions.To<int>(value);
            }
        }
    }
}
