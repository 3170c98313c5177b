/*
 * Stores a bank-return file as a binary column keyed by an integer ID. The File property copies
 * between that byte array and a MemoryStream. Before an add, the handler calls ValidaField, which
 * rejects a zero ID, so the caller must set ID before saving. GetByKey(int) sets ID and then runs
 * the base key lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Nampula.DI;

using System.Linq;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    public class ReturnFile : TableAdapter
    {
        #region Coleção de Fields
        /// <summary>
        /// Nome dos campos da tabela
        /// </summary>
        public struct FieldsName
        {
            #region Fields
            /// <summary>
            /// Código
            /// </summary>
            public static readonly string ID = "ID";
            public static readonly string File = "File";
            #endregion
        }
        #endregion

        #region Coleção de Fields e Colunas
        TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, null, System.Data.DbType.Int32, 11, 0, true, false);
        TableAdapterField m_File = new TableAdapterField(FieldsName.File, null, System.Data.DbType.Binary);
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public ReturnFile()
            : base(DataBaseConstants.ObterPrefixoDeTabelaCobranca("ReturnFile"), false)
        {
            // Only adds are validated by this class; updates do not pass through ValidaField.
            OnBeforeAdd += new TableAdapterEventHandler(ReturnFile_OnBeforeAdd);
        }

        #region Eventos
        /// <summary>
        /// Evento de conferencia antes de salvar
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void ReturnFile_OnBeforeAdd(object Sender, Nampula.DI.TableAdapterEventArgs e)
        {
            ValidaField();
        }

        #endregion
        #endregion
        #region Propriedades
        /// <summary>
        /// ID do Arquivo
        /// </summary>
        public int ID
        {
            get { return m_ID.GetInt32(); }
            set { m_ID.Value = value; }
        }

        public MemoryStream File
        {
            // Each read builds a new stream over the stored bytes, or an empty one when nothing is
            // stored. A stream made over an array cannot grow, so change the content by assigning
            // File, not by writing to the returned stream.
            get { return m_File.Value != null ? new MemoryStream((byte[])m_File.Value) : new MemoryStream(); }
            // ToArray copies the stream's whole content regardless of its Position; assigning null
            // throws NullReferenceException.
            set { m_File.Value = value.ToArray(); }
        }

        #endregion
        #region Métodos
        /// <summary>
        /// Pesquisa um arquivo pelo ID informado.
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public bool GetByKey(int pID)
        {
            // The key is set on this object first, so afterwards ID holds pID whether or not a row
            // was found.
            ID = pID;
            return GetByKey();
        }

        /// <summary>
        /// Valida se o campo ID preenchido
        /// </summary>
        public void ValidaField()
        {
            // The log is reset before the check, so it is empty whether or not the exception
            // follows.
            LogCollection = new List<Log>();
            // Since this runs inside OnBeforeAdd, a zero ID aborts the add with this exception.
            if (ID == 0)
                throw new System.Exception("O Campo [Código] da tabela que mantem os arquivos não pode ficar em branco");
        }
        #endregion
    }
}
