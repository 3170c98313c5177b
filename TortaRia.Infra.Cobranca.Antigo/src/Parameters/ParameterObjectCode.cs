/*
 * Maps a table that lists which document object types are linked to a parameter record. Each row
 * holds its own id, the parameter id and an object code. GetByKey loads one row by id, and
 * GetByParameter returns every row for a given parameter id as a list. ObjectCode is stored as an
 * integer and converted to and from the document object type enum on each access.
 */
using Nampula.DI;
using Nampula.DI.B1.Documents;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.Parameters
{
    /// <summary>
    /// Parametros do objetos que vão disparar o envio de e-mails
    /// </summary>
    public class ParameterObjectCode : TableAdapter
    {

        private const int m_ParamterID = 1;

        private TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, Description.ID, DbType.Int32, 100, null, true, true);
        private TableAdapterField m_ParameterID = new TableAdapterField(FieldsName.ParameterID, Description.ParameterID, DbType.Int32);
        private TableAdapterField m_ObjectCode = new TableAdapterField(FieldsName.ObjectCode, Description.ObjectCode, DbType.Int32);


        public ParameterObjectCode() : base(Definition.TableName, false) { }

        public struct FieldsName
        {
            public static readonly string ID = "ID";
            public static readonly string ParameterID = "ParameterID";
            public static readonly string ObjectCode = "ObjectCode";
            public static readonly string ObjectName = "ObjectName";
        }

        public struct Description
        {
            public static readonly string ID = "ID";
            public static readonly string ParameterID = "ParameterID";
            public static readonly string ObjectCode = "ID do Objeto";
            public static readonly string ObjectName = "Nome do Objeto";
        }

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ParameterObjectCode");
        }

        public int ID
        {
            get { return m_ID.GetInt32(); }
            set { m_ID.Value = value; }
        }
        public int ParemterID
        {
            get { return m_ParameterID.GetInt32(); }
            set { m_ParameterID.Value = value; }
        }

        public eDocumentObjectType ObjectCode
        {
            get { return DocumentObjectType.ToDocumentObjectTypeEnum(m_ObjectCode.GetInt32()); }
            set { m_ObjectCode.Value = DocumentObjectType.ToInt32(value); }
        }

        /// <summary>
        /// Sets ID on this instance and returns the base lookup's result; this overload reuses the
        /// name of the base GetByKey.
        /// </summary>
        public bool GetByKey(int pID)
        {
            this.ID = pID;
            return base.GetByKey();
        }

        /// <summary>
        /// Adds one equality filter on ParameterID, then fills the list from the rows returned by
        /// GetData. DocumentLayout, by contrast, passes the query straight to FillCollection.
        /// </summary>
        internal System.Collections.Generic.List<ParameterObjectCode> GetByParameter(int pParemterID)
        {
            TableQuery lQuery = new TableQuery(this, false);
            lQuery.Where.Add(new QueryParam(this.m_ParameterID, pParemterID));
            return base.FillCollection<ParameterObjectCode>(base.GetData(lQuery).Rows);
        }


    }
}
