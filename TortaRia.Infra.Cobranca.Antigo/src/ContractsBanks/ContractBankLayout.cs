/*
 * Maps rows of a prefixed table that holds two binary layout columns (Layout and LayoutVerso), a
 * UseQuery flag and a query text up to 4000 wide. The binary columns are exposed as MemoryStream:
 * each read wraps the stored byte array in a new stream, and each write stores the given stream's
 * whole content as a byte array. GetByKey loads one layout by ID, and GetAll fills a list from the
 * rows of a GetData call made without a query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Nampula.DI;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    /// <summary>
    /// Tabela para configuração do Layout.
    /// </summary>
    public class ContractBankLayout : TableAdapter
    {
        #region Constantes

        /// <summary>
        /// Campos da tabela da configuração de layout.
        /// </summary>
        public struct FieldsName
        {
            /// <summary>
            /// Column names. Each is passed as the first argument of the matching field below.
            /// </summary>
            public static readonly string
                ID = "ID",
                Layout = "Layout",
                LayoutVerso = "LeyoutVerso",
                UseQuery = "UseQuery",
                Query = "Query";
        }

        /// <summary>
        /// Descrição dos campos da tabela da configuração de layout.
        /// </summary>
        public struct FieldsDescription
        {
            public static readonly string
                ID = "Código",
                Layout = "Layout",
                LayoutVerso = "LeyoutVerso",
                UseQuery = "UseQuery",
                Query = "Query";
        }

        public struct Definition
        {
            /// <summary>
            /// Computed once, when the struct is first used.
            /// </summary>
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ContractBankLayout");
        }

        #endregion

        #region Construtores

        public ContractBankLayout()
            : base(Definition.TableName, false)
        { }

        public ContractBankLayout(ContractBankLayout pContractBankLayout)
            : this()
        {
            // Runs after this() has given the base the table name, then copies the source's
            // values, binary columns included.
            this.CopyBy<ContractBankLayout>(pContractBankLayout);
        }

        #endregion

        #region Objetos de ligação

        /// <summary>
        /// Key column, declared with the trailing flags true and false. This differs from
        /// ContractBankData's ID, which passes true twice.
        /// </summary>
        TableAdapterField m_ID = new TableAdapterField(
              FieldsName.ID,
              FieldsDescription.ID,
              DbType.Int32,
              11,
              0,
              true,
              false
          );

        /// <summary>
        /// Stored as DbType.Binary; the Layout property reads it as a byte array.
        /// </summary>
        TableAdapterField m_Layout = new TableAdapterField(
             FieldsName.Layout,
             FieldsDescription.Layout,
             DbType.Binary
         );

        /// <summary>
        /// Second binary column, handled exactly like m_Layout.
        /// </summary>
        TableAdapterField m_LayoutVerso = new TableAdapterField(
             FieldsName.LayoutVerso,
             FieldsDescription.LayoutVerso,
             DbType.Binary
         );

        /// <summary>
        /// Flag stored as a boolean column.
        /// </summary>
        TableAdapterField m_UseQuery = new TableAdapterField(
             FieldsName.UseQuery,
             FieldsDescription.UseQuery,
             DbType.Boolean
         );

        /// <summary>
        /// Query text up to 4000 wide, stored as plain text next to the UseQuery flag.
        /// </summary>
        TableAdapterField m_Query = new TableAdapterField(
             FieldsName.Query,
             FieldsDescription.Query,
             4000
         );
        #endregion

        #region Propridades

        /// <summary> 
        /// ID do Layout. 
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
        /// Propriedade do layout.
        /// </summary>
        public MemoryStream Layout
        {
            get
            {
                // An unset layout yields an empty stream rather than null, so callers can always
                // read from the result.
                if (m_Layout.Value != null)
                    return new MemoryStream((byte[])m_Layout.Value);

                return new MemoryStream();
            }
            set
            {
                // ToArray takes every byte of the stream no matter where its Position is, and a
                // null stream throws NullReferenceException. Example: a 10-byte stream already
                // read to its end still stores all 10 bytes.
                m_Layout.Value = value.ToArray();
            }
        }

        /// <summary> 
        /// Propriedade do layout verso.
        /// </summary>
        public MemoryStream LayoutVerso
        {
            get
            {
                // Same null and cast rules as Layout, applied to the back-side column.
                if (m_LayoutVerso.Value != null)
                    return new MemoryStream((byte[])m_LayoutVerso.Value);

                return new MemoryStream();
            }
            set
            {
                // Same as the Layout setter: the whole stream is stored, and null throws.
                m_LayoutVerso.Value = value.ToArray();
            }
        }

        /// <summary> 
        /// Propriedade do uso de qeury.
        /// </summary>
        public bool UseQuery
        {
            get
            {
                // GetBoolean turns the stored object into a plain bool.
                return m_UseQuery.GetBoolean();
            }
            set
            {
                m_UseQuery.Value = value;
            }
        }

        /// <summary> 
        /// Propriedade da Query. 
        /// </summary>
        public string Query
        {
            get
            {
                // Query text read as a string.
                return m_Query.GetString();
            }
            set
            {
                m_Query.Value = value;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Busca o layout pela chave primária.
        /// </summary>
        /// <param name="pID">ID do layout.</param>
        /// <returns>Retorna o sucesso na busca.</returns>
        public bool GetByKey(int pID)
        {
            // The ID must be set before the base lookup, which runs against the instance's current
            // key.
            this.ID = pID;

            return this.GetByKey();
        }

        /// <summary>
        /// Busca todos os layouts.
        /// </summary>
        /// <returns>Retorna a lista de layouts.</returns>
        public List<ContractBankLayout> GetAll()
        {
            // No query is passed, and FillCollection builds the list from the rows GetData
            // returns.
            return FillCollection<ContractBankLayout>(this.GetData().Rows);
        }
        #endregion
    }
}
