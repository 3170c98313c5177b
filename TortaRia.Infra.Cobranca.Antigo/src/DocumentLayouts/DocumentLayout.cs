/*
 * Maps a table that links a company, a document object type and a document model to a report
 * layout number. GetByKey sets the three identifying fields on this instance and then delegates to
 * the base lookup. The two enum properties are stored as integers through the DocumentObjectType
 * and DocumentModelID conversions. After every add or update the record is checked, and an
 * exception is thrown if any of the four required values is zero or None. The list queries filter
 * by company, and optionally also by object type.
 */
using Nampula.DI;
using Nampula.DI.B1.Documents;
using System.Data;
using System.Collections.Generic;
using System;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.DocumentLayouts
{
    public class DocumentLayout : TableAdapter
    {
        private TableAdapterField m_CompanyID = new TableAdapterField(FieldsName.CompanyID, FieldsDescription.CompanyID, DbType.Int32, 100, null, true, false);
        private TableAdapterField m_ObjectType = new TableAdapterField(FieldsName.ObjectType, FieldsDescription.ObjectType, DbType.Int32, 100, null, true, false);
        private TableAdapterField m_ModelID = new TableAdapterField(FieldsName.ModelID, FieldsDescription.ModelID, DbType.Int32, 100, null, true, false);
        private TableAdapterField m_Description = new TableAdapterField(FieldsName.Description, FieldsDescription.Description, 200);
        private TableAdapterField m_ReportLayout = new TableAdapterField(FieldsName.ReportLayout, FieldsDescription.ReportLayout, DbType.Int32);

        public DocumentLayout()
            : base(Definition.TableDescription, false)
        {
            // The same validation is attached to both the add and the update events, so new and
            // changed records face identical rules.
            OnAfterAdd += new TableAdapterEventHandler(DocumentLayout_OnAfterAdd);
            OnAfterUpdate += new TableAdapterEventHandler(DocumentLayout_OnAfterUpdate);
        }


        public struct FieldsName
        {
            public static readonly string CompanyID = "CompanyID";
            public static readonly string ObjectType = "ObjectType";
            public static readonly string ModelID = "ModelID";
            public static readonly string Description = "Description";
            public static readonly string ReportLayout = "ReportLayout";
        }
        public struct FieldsDescription
        {
            public static readonly string CompanyID = "Empresa";
            public static readonly string ObjectType = "Código do Objeto";
            public static readonly string ModelID = "Modelo";
            public static readonly string Description = "Descrição";
            public static readonly string ReportLayout = "Código do Relatório";
        }
        public struct Definition
        {
            public static readonly string TableDescription = DataBaseConstants.PrefixoDeTabela("DocumentLayout");
        }

        public int CompanyID
        {
            get { return m_CompanyID.GetInt32(); }
            set { m_CompanyID.Value = value; }
        }
        public eDocumentObjectType ObjectType
        {
            // Stored as an integer; the enum conversion runs in both directions on every get and
            // set rather than being cached.
            get { return DocumentObjectType.ToDocumentObjectTypeEnum(m_ObjectType.GetInt32()); }
            set { m_ObjectType.Value = DocumentObjectType.ToInt32(value); }
        }
        public eDocumentModelID ModelID
        {
            get { return DocumentModelID.ToDocumentModelIDEnum(m_ModelID.GetInt32()); }
            set { m_ModelID.Value = DocumentModelID.ToInt32(value); }
        }
        public string Description
        {
            get { return m_Description.GetString(); }
            set { m_Description.Value = value; }
        }
        public int ReportLayout
        {
            get { return m_ReportLayout.GetInt32(); }
            set { m_ReportLayout.Value = value; }
        }
        private void DocumentLayout_OnAfterUpdate(object Sender, TableAdapterEventArgs e)
        {
            ValidValues();
        }
        private void DocumentLayout_OnAfterAdd(object Sender, TableAdapterEventArgs e)
        {
            ValidValues();
        }
        /// <summary>
        /// Checks the fields in a fixed order and throws on the first blank one: company 0, then
        /// model None, then object type None, then report layout 0. For example, CompanyID 5 with
        /// ModelID None stops at the model message and never checks the object type.
        /// </summary>
        private void ValidValues()
        {
            if (this.CompanyID == 0)
                throw new Exception("O Campo [Empresa] não pode ser em branco.");

            if (this.ModelID == eDocumentModelID.None)
                throw new Exception("O Campo [modelo] não pode ser em branco.");

            if (this.ObjectType == eDocumentObjectType.None)
                throw new Exception("O Campo [Tipo de Documento] não pode ser em branco.");

            if (this.ReportLayout == 0)
                throw new Exception("O Campo [Tipo de Relatório] não pode ser em branco.");
        }
        /// <summary>
        /// This instance is both the carrier of the key and the target of the load. The method
        /// returns whatever the base key lookup reports.
        /// </summary>
        public bool GetByKey(int pCompanyID, eDocumentObjectType pObjectType, eDocumentModelID pModelID)
        {
            this.CompanyID = pCompanyID;
            this.ObjectType = pObjectType;
            this.ModelID = pModelID;
            return base.GetByKey();
        }

        /// <summary>
        /// Builds a query with a single equality filter on company and fills a new list of
        /// DocumentLayout rows from it.
        /// </summary>
        public List<DocumentLayout> GetByCompanyID(string pCompanyID)
        {
            TableQuery lQuery = new TableQuery(this, false);           
            lQuery.Where.Add(new QueryParam(m_CompanyID, pCompanyID));
            return base.FillCollection<DocumentLayout>(lQuery);
        }
        /// <summary>
        /// Same as GetByCompanyID but with a second filter on object type; both conditions are
        /// added to the same Where list.
        /// </summary>
        public List<DocumentLayout> GetByObjectType(string pCompanyID, eDocumentObjectType pObjectType)
        {
            TableQuery lQuery = new TableQuery(this, false);

            lQuery.Where.Add(new QueryParam(m_CompanyID,pCompanyID));
            lQuery.Where.Add(new QueryParam(m_ObjectType, pObjectType));
            return base.FillCollection<DocumentLayout>(lQuery);
        }
    }
}
