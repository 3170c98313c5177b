/*
 * Represents one row of the archive table as a TableAdapter. Each column lives in a private
 * TableAdapterField, and the public properties read and write values through those fields. The
 * table name comes from Definition, column names from FieldsName and display labels from
 * FieldsDescription, all fixed when the type loads. Binary content is exposed as a MemoryStream
 * that is rebuilt on every read.
 */
using System;
using System.Data;
using System.IO;
using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.Archives
{
    public class Archive : TableAdapter
    {
        private TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, FieldsDescription.ID, DbType.Int32,
            11, 0, true, true);


        private TableAdapterField m_FileName = new TableAdapterField(FieldsName.FileName, FieldsDescription.FileName, 300);
        private TableAdapterField m_FileDate = new TableAdapterField(FieldsName.FileDate, FieldsDescription.FileDate, DbType.DateTime);
        private TableAdapterField m_FileType = new TableAdapterField(FieldsName.FileType, FieldsDescription.FileType, 10);
        private TableAdapterField m_File = new TableAdapterField(FieldsName.File, FieldsName.File, DbType.Binary);

        public Archive()
          : base(Archive.Definition.TableName, false)
        {
        }

        /// <summary>
        /// Runs the parameterless constructor first so the table name and fields are set up before
        /// CopyBy takes the values of pArchive.
        /// </summary>
        public Archive(Archive pArchive) : this()
        {
            CopyBy(pArchive);
        }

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

        public string FileName
        {
            get { return m_FileName.GetString(); }
            set { m_FileName.Value = value; }
        }

        public DateTime FileDate
        {
            get { return m_FileDate.GetDateTime(); }
            set { m_FileDate.Value = value; }
        }

        public string FileType
        {
            get { return m_FileType.GetString(); }
            set { m_FileType.Value = value; }
        }

        public MemoryStream File
        {
            // Each read wraps the stored byte array in a new stream at position zero; with no
            // stored value it returns an empty stream instead of null.
            get { return m_File.Value == null ? new MemoryStream() : new MemoryStream((byte[])m_File.Value); }
            // ToArray takes the whole stream content regardless of its Position; assigning null
            // throws a NullReferenceException.
            set { m_File.Value = value.ToArray(); }
        }

        /// <summary>
        /// Not a column: ArchiveService.CreateFileIfNotExists sets it to true after rewriting the
        /// file on disk and updating the record.
        /// </summary>
        public bool WasUpdated { get; set; }

        #region Nested type: Definition

        public struct Definition
        {
            /// <summary>
            /// Built once by the PrefixoDeTabela extension on "Archive", and passed to the base
            /// constructor by Archive().
            /// </summary>
            public static readonly string TableName = "Archive".PrefixoDeTabela();
        }

        #endregion

        #region Nested type: FieldsDescription

        public struct FieldsDescription
        {
            public static readonly string ID = "Código";
            public static readonly string FileName = "Nome do Arquivo";
            public static readonly string FileDate = "Data";
            public static readonly string FileType = "Tipo";
            public static readonly string File = "Arquivo";
        }

        #endregion

        #region Nested type: FieldsName

        public struct FieldsName
        {
            public static readonly string ID = "ID";
            public static readonly string FileName = "FileName";
            public static readonly string FileDate = "FileDate";
            public static readonly string FileType = "FileType";
            public static readonly string File = "File";
        }

        #endregion
    }
}
