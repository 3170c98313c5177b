/*
 * Maps a row of the prefixed RemittanceFile table that links a remittance to a stored Archive and
 * a BoeModeEnum mode. Handlers registered in the constructor keep the Archive in step with the
 * row: before an add or update the archive is added or updated first, after a select it is
 * reloaded from ArchiveId, and before removal it is removed. The Archive property loads lazily.
 * Its setter copies the archive's ID, name, type and date onto this object, so FileName, FileDate
 * and FileType are filled only after an archive has been assigned or loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Nampula.DI;
using Nampula.Framework;
using TortaRia.Infra.Cobranca.Antigo.Archives;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.Remittances
{
    public class RemittanceFile : TableAdapter
    {
        #region Struct

        public struct Definition
        {
            public static readonly string TableName    = DataBaseConstants.PrefixoDeTabela("RemittanceFile");
            public static readonly string TableNameOld = DataBaseConstants.PrefixoDeTabela("RemittanceFileOld");
        }
        public struct FieldsName
        {
            public static readonly string Id                = "Id";
            public static readonly string RemittanceId      = "RemittanceId";
            public static readonly string ArchiveId         = "ArchiveId";
            public static readonly string ModeId            = "ModeId";
        }
        public struct FieldsDescription
        {
            public static readonly string Id             = "Id";
            public static readonly string RemittanceId   = "Remessa";
            public static readonly string ArchiveId      = "Id do Arquivo";
            public static readonly string ModeId         = "ModalIdade";
        }
        #endregion

        #region Construtor
        public RemittanceFile() : base(RemittanceFile.Definition.TableName, false)
        {
            // Add and update share one handler, so the archive is saved before the row on either
            // operation.
            OnBeforeAdd    += new TableAdapterEventHandler(RemittanceFile_OnBeforeSave);
            OnBeforeUpdate += new TableAdapterEventHandler(RemittanceFile_OnBeforeSave);

            OnAfterSelect += new TableAdapterEventHandler(RemittanceFile_OnAfterSelect);

            OnBeforeRemove += new TableAdapterEventHandler(RemittanceFile_OnBeforeRemove);
        }
        #endregion

        #region Campos

        TableAdapterField m_Id            = new TableAdapterField(FieldsName.Id, FieldsDescription.Id, DbType.Int32, 11, 0, true, true);
        TableAdapterField m_RemittanceId  = new TableAdapterField(FieldsName.RemittanceId, FieldsDescription.RemittanceId, DbType.Int32);
        TableAdapterField m_ArchiveId     = new TableAdapterField(FieldsName.ArchiveId, FieldsDescription.ArchiveId, DbType.Int32);
        TableAdapterField m_ModeId        = new TableAdapterField(FieldsName.ModeId, FieldsDescription.ModeId, DbType.Int32);

        #endregion

        #region Propriedades

        public int Id
        {
            get { return m_Id.GetInt32(); }
            set { m_Id.Value = value; }
        }

        public int RemittanceId
        {
            get { return m_RemittanceId.GetInt32(); }
            set { m_RemittanceId.Value = value; }
        }

        public int ArchiveId
        {
            get { return m_ArchiveId.GetInt32(); }
            set { m_ArchiveId.Value = value; }
        }

        public int ModeId
        {
            get { return m_ModeId.GetInt32(); }
            set { m_ModeId.Value = value.To<int>(); }
        }

        /// <summary>
        /// Typed view over ModeId; both read and write the same field.
        /// </summary>
        public BoeModeEnum ModeIdEnum
        {
            get { return (BoeModeEnum)ModeId; }
            set { ModeId = value.To<int>(); }
        }

        private Archive m_Archive = null;

        public Archive Archive
        {
            get
            {
                // A nonzero ArchiveId triggers a load through the setter, which also fills
                // FileName, FileType and FileDate; with ArchiveId 0, a new Archive is created and
                // cached directly, leaving those three unset.
                if (ArchiveId != 0 && m_Archive == null) Archive = DbMeldeVel.GetByKey<Archive>(ArchiveId);
                else if (m_Archive == null) return m_Archive = DbMeldeVel.CreateObject<Archive>();

                return m_Archive; 
            }
            set
            {
                // Assigning copies the archive's ID into ArchiveId, so the row points at whichever
                // archive was set last.
                ArchiveId = value.ID;
                FileName = value.FileName;
                FileType = value.FileType;
                FileDate = value.FileDate;
                m_Archive = value;
            }
        }

        public string FileName { get; private set; }
        public DateTime FileDate { get; private set; }
        public string FileType { get; private set; }
        #endregion

        #region Metodos de Eventos

        private void RemittanceFile_OnBeforeSave(object Sender, TableAdapterEventArgs e)
        {
            // Makes sure LogCollection is non-null before the archive calls below.
            if (this.LogCollection == null)
                this.LogCollection = new List<Nampula.DI.Log>();

            // Only the insert and update states act; any other state leaves the archive untouched.
            switch (Archive.StateRecord)
            {
                case Nampula.DI.eState.stInsert:
                    Archive.Add();
                    // Copies the key produced by Add, so the row saved after this handler refers
                    // to the new archive.
                    this.ArchiveId = Archive.ID;
                    break;
                case Nampula.DI.eState.stUpdate:
                    Archive.Update();
                    break;
            }
        }


        private void RemittanceFile_OnAfterSelect(object Sender, TableAdapterEventArgs e)
        {
            // Runs after every select, replacing any cached archive with the one keyed by the
            // loaded ArchiveId.
            Archive = DbMeldeVel.GetByKey<Archive>(ArchiveId);
        }


        private void RemittanceFile_OnBeforeRemove(object Sender, TableAdapterEventArgs e)
        {
            if (this.LogCollection == null)
                this.LogCollection = new List<Nampula.DI.Log>();

            // The archive is removed before the row itself.
            Archive.Remove();
        }

        #endregion

    }

}
