/*
 * Maps a single-row parameter table that holds three text values (database, document entry and
 * document type) and a boolean flag for each. The row is always addressed by the constant ID 1.
 * GetParameter sets that ID and loads by key. When the table is created, the after-create handler
 * inserts that row with literal default texts, so callers read the configuration by calling
 * GetParameter on an instance.
 */
using TortaRia.Infra.Cobranca.Antigo;
using Nampula.DI;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.DocumentLayouts
{
    public class DocumentLayoutParameter : TableAdapter
    {
        /// <summary>
        /// The only ID this class writes or reads; both CreateParameter and GetParameter use it.
        /// </summary>
        private const int iUniqueID = 1;

        private TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, Description.ID, DbType.Int32, 100, null, true, false);
        private TableAdapterField m_CompanyDb = new TableAdapterField(FieldsName.CompanyDb, Description.CompanyDb, 100);
        private TableAdapterField m_DocEntry = new TableAdapterField(FieldsName.DocEntry, Description.DocEntry, 100);
        private TableAdapterField m_DocType = new TableAdapterField(FieldsName.DocType, Description.DocType, 100);
        private TableAdapterField m_IsSetCompanyDb = new TableAdapterField(FieldsName.IsSetCompanyDb, Description.IsSetCompanyDb, DbType.Boolean);
        private TableAdapterField m_IsSetDocEntry = new TableAdapterField(FieldsName.IsSetDocEntry, Description.IsSetDocEntry, DbType.Boolean);
        private TableAdapterField m_IsSetDocType = new TableAdapterField(FieldsName.IsSetDocType, Description.IsSetDocType, DbType.Boolean);


        public DocumentLayoutParameter()
            : base(Definition.TableName, false)
        {
            // Seeding on the after-create event puts row 1 in place when the table is created, so
            // GetParameter has a row to look up.
            OnAfterCreate += new TableAdapterEventHandler(DocumentLayoutParameter_OnAfterCreate);
        }

        private void DocumentLayoutParameter_OnAfterCreate(object Sender, TableAdapterEventArgs e)
        {
            CreateParameter();
        }

        /// <summary>
        /// Inserts row 1 with the literal texts pCompanyDb, pDocEntry and pDocType; the three IsSet
        /// flags are not assigned here.
        /// </summary>
        public void CreateParameter()
        {
            // A separate instance from DbMeldeVel.CreateObject carries the new row, so this
            // object's own fields stay unchanged.
            DocumentLayoutParameter lDocumentLayoutParameter = DbMeldeVel.CreateObject<DocumentLayoutParameter>();            
            lDocumentLayoutParameter.ID = iUniqueID;
            lDocumentLayoutParameter.CompanyDb = "pCompanyDb";
            lDocumentLayoutParameter.DocEntry = "pDocEntry";
            lDocumentLayoutParameter.DocType = "pDocType";
            lDocumentLayoutParameter.Add();
        }
        public struct FieldsName
        {
            public static readonly string ID = "ID";
            public static readonly string CompanyDb = "CompanyDb";
            public static readonly string DocEntry = "DocEntry";
            public static readonly string DocType = "DocType";
            public static readonly string IsSetCompanyDb = "IsSetCompanyDb";
            public static readonly string IsSetDocEntry = "IsSetDocEntry";
            public static readonly string IsSetDocType = "IsSetDocType";
        }

        public struct Description
        {
            public static readonly string ID = "Código";
            public static readonly string CompanyDb = "Banco de Dados";
            public static readonly string DocEntry = "Número do Documento";
            public static readonly string DocType = "Tipo de Documento";
            public static readonly string IsSetCompanyDb = "Atribuir Banco de Dados";
            public static readonly string IsSetDocEntry = "Atribuir Número do Documento";
            public static readonly string IsSetDocType = "Atribuir Tipo de Documento";
        }

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("DocumentLayoutParameter");
        }

        public int ID
        {
            get { return m_ID.GetInt32(); }
            set { m_ID.Value = value; }
        }
        public string CompanyDb
        {
            get { return m_CompanyDb.GetString(); }
            set { m_CompanyDb.Value = value; }
        }
        public string DocEntry
        {
            get { return m_DocEntry.GetString(); }
            set { m_DocEntry.Value = value; }
        }
        public string DocType
        {
            get { return m_DocType.GetString(); }
            set { m_DocType.Value = value; }
        }
        public bool IsSetCompanyDb
        {
            get { return m_IsSetCompanyDb.GetBool(); }
            set { m_IsSetCompanyDb.Value = value; }
        }
        public bool IsSetDocEntry
        {
            get { return m_IsSetDocEntry.GetBool(); }
            set { m_IsSetDocEntry.Value = value; }
        }
        public bool IsSetDocType
        {
            get { return m_IsSetDocType.GetBool(); }
            set { m_IsSetDocType.Value = value; }
        }

        /// <summary>
        /// Overwrites any ID already set on this instance with 1 before loading, then returns the
        /// base key lookup's result.
        /// </summary>
        public bool GetParameter()
        {
            this.ID = iUniqueID;
            return base.GetByKey();
        }
    }
}
