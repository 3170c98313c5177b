/*
 * Maps a bank contract license row and keeps it tied to an Archive object referenced by ArchiveId.
 * The constructor attaches handlers: before an add or update, the Archive is added or updated
 * according to its StateRecord; after a select, it is reloaded from ArchiveId; before a remove, it
 * is removed too. The Archive property loads lazily through DbMeldeVel, and assigning it copies
 * the archive's ID, file name, type and date onto the license. The remaining properties wrap
 * TableAdapterField values.
 */
using Nampula.DI;
using Nampula.Framework;
using System;
using System.Collections.Generic;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Archives;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    /// <summary>
    /// Unlike the other contract tables, this class reacts to base events so that its linked
    /// Archive is saved, loaded and removed along with the row.
    /// </summary>
    public class ContractBankLicense : TableAdapter
    {
        #region Constantes

        /// <summary>
        /// Campos da tabela de licenca do contrato bancário.
        /// </summary>
        public struct FieldsName
        {
            /// <summary>
            /// Column names. Each is passed as the first argument of the matching field below.
            /// </summary>
            public static readonly string
                ID = "ID",
                ArchiveId = "ArquiveId",
                ModeId = "ModeId",
                ContractBankId = "ContractBankId",
                OtherInfo1 = "OtherInfo1",
                Branch = "Branch",
                BankCode = "BankCode",
                WalletCode = "WalletCode",
                SourceBank = "SourceBank",
                LayoutRemessa = "LayoutRemessa",
                CarteiraNome = "CarteiraNome",
                SacadorAvalista = "SacadorAvalista",
                CnpjCpfSacador = "CnpjCpfSacador";
        }

        /// <summary>
        /// Descriçãodos campos da tabela de licenca do contrato bancário.
        /// </summary>
        public struct FieldsDescription
        {
            /// <summary>
            /// Labels, passed as the second argument of each field.
            /// </summary>
            public static readonly string
                ID = "Código",
                ArchiveId = "Id do Arquivo",
                ModeId = "Modalidade",
                ContractBankId = "Contrato",
                OtherInfo1 = "OtherInfo1",
                Branch = "Agência",
                BankCode = "Código do Banco",
                WalletCode = "Código da Carteira",
                SourceBank = "Origem Banco",
                LayoutRemessa = "Layout de Remessa",
                CarteiraNome = "Nome da Carteira",
                SacadorAvalista = "Sacador / Avalista Remessa",
                CnpjCpfSacador = "CPF / CNPJ";
        }

        public struct Definition
        {
            /// <summary>
            /// Two prefixed names are computed once, when the struct is first used. Only TableName
            /// is passed to the base constructor.
            /// </summary>
            public static readonly string
                TableName = DataBaseConstants.PrefixoDeTabela("ContractBankLicense"),
                TableNameOld = DataBaseConstants.PrefixoDeTabela("ContractBankLicenseOld");
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public ContractBankLicense()
            : base(Definition.TableName, false)
        {
            // Adding and updating share one handler, which decides what to do with the Archive
            // from its StateRecord.
            this.OnBeforeAdd += ContractBankLicense_OnBeforeSave;
            this.OnBeforeUpdate += ContractBankLicense_OnBeforeSave;
            // After each select, the Archive is reloaded so that it matches the ArchiveId just
            // read.
            this.OnAfterSelect += ContractBankLicense_OnAfterSelect;
            // Removing the row also removes its Archive, through the handler attached here.
            this.OnBeforeRemove += ContractBankLicense_OnBeforeRemove;
        }

        /// <summary>
        /// Construtor com cópia do objeto informado.
        /// </summary>
        /// <param name="contractBankLicense">Objeto a ser copiado.</param>
        public ContractBankLicense(ContractBankLicense contractBankLicense)
            : this()
        {
            // Copies the column values first, so the copy has the source's ArchiveId before its
            // Archive is assigned.
            this.CopyBy(contractBankLicense);
            // Reading the source's Archive can trigger that source's lazy load or creation. The
            // copy then gets its own new Archive instance, and assigning it through the setter
            // also fills ArchiveId and the file name, type and date.
            Archive = new Archive(contractBankLicense.Archive);
        }

        #endregion

        #region Objetos de ligação

        /// <summary>
        /// Key column, declared with both trailing flags true.
        /// </summary>
        TableAdapterField m_ID = new TableAdapterField(
            FieldsName.ID,
            FieldsDescription.ID,
            DbType.Int32,
            11,
            0,
            true,
            true
        );

        /// <summary>
        /// Contract this license belongs to, stored as an Int32.
        /// </summary>
        TableAdapterField m_ContractBankId = new TableAdapterField(
            FieldsName.ContractBankId, 
            FieldsDescription.ContractBankId, 
            DbType.Int32
        );

        /// <summary>
        /// Reference to the Archive row. The Archive setter and the insert branch of the save
        /// handler both write it.
        /// </summary>
        TableAdapterField m_ArchiveId = new TableAdapterField(
           FieldsName.ArchiveId, 
           FieldsDescription.ArchiveId, 
           DbType.Int32
        );

        /// <summary>
        /// Mode column read and written through ModeId, and indirectly through ModeIdEnum.
        /// </summary>
        TableAdapterField m_ModelId = new TableAdapterField(
            FieldsName.ModeId,
            FieldsDescription.ModeId,
            DbType.Int32
        );

        TableAdapterField m_OtherInfo1 = new TableAdapterField(
            FieldsName.OtherInfo1,
            FieldsDescription.OtherInfo1,
            20
        );

        TableAdapterField m_Branch = new TableAdapterField(
            FieldsName.Branch,
            FieldsDescription.Branch,
            50
        );

        TableAdapterField m_BankCode = new TableAdapterField(
            FieldsName.BankCode,
            FieldsDescription.BankCode,
            10
        );

        TableAdapterField m_WalletCode = new TableAdapterField(
            FieldsName.WalletCode,
            FieldsDescription.WalletCode,
            10
        );

        /// <summary>
        /// Boolean column read through GetBoolean.
        /// </summary>
        TableAdapterField m_SourceBank = new TableAdapterField(
            FieldsName.SourceBank,
            FieldsDescription.SourceBank,
            DbType.Boolean
        );

        /// <summary>
        /// Text columns from here down pass only a name, a label and a width.
        /// </summary>
        TableAdapterField m_LayoutRemessa = new TableAdapterField(
            FieldsName.LayoutRemessa,
            FieldsDescription.LayoutRemessa,
            20
        );

        TableAdapterField m_CarteiraNome = new TableAdapterField(
            FieldsName.CarteiraNome,
            FieldsDescription.CarteiraNome,
            200
        );

        TableAdapterField m_SacadorAvalista = new TableAdapterField(
            FieldsName.SacadorAvalista,
            FieldsDescription.SacadorAvalista,
            60
        );

        TableAdapterField m_CnpjCpfSacador = new TableAdapterField(
            FieldsName.CnpjCpfSacador,
            FieldsDescription.CnpjCpfSacador,
            50
        );
        #endregion

        #region Campos

        /// <summary>
        /// Cache for the linked Archive. It stays null until the Archive getter or setter runs, and
        /// the getter treats null as "not loaded yet".
        /// </summary>
        Archive m_Archive = null;

        #endregion

        #region Propridades

        /// <summary> 
        /// ID da licensa do contrato bancário. 
        /// </summary>
        public int ID
        {
            get
            {
                // Key read through GetInt32.
                return m_ID.GetInt32();
            }
            set
            {
                m_ID.Value = value;
            }
        }

        /// <summary> 
        /// Contrato bancário.
        /// </summary>
        public int ContractBankId
        {
            get
            {
                // Contract number read as int.
                return m_ContractBankId.GetInt32();
            }
            set
            {
                m_ContractBankId.Value = value;
            }
        }

        /// <summary> 
        /// ID do arquivo (Layout).
        /// </summary>
        public int ArchiveId
        {
            get
            {
                // Zero means no Archive is linked yet; the Archive getter relies on this to choose
                // between loading and creating.
                return m_ArchiveId.GetInt32();
            }
            set
            {
                m_ArchiveId.Value = value;
            }
        }

        /// <summary> 
        /// ID da Modelidade
        /// </summary>
        public int ModeId
        {
            get { return m_ModelId.GetInt32(); }
            // The incoming value is already an int and goes through To<int> before it is stored.
            set { m_ModelId.Value = value.To<int>(); }
        }

        public BoeModeEnum ModeIdEnum
        {
            // A plain enum cast: a stored number with no matching BoeModeEnum member still casts
            // without error.
            get { return (BoeModeEnum)ModeId; }
            // Writes through ModeId, so the numeric and enum views always share the same column.
            set { ModeId = value.To<int>(); }
        }

        /// <summary> 
        /// Outras informações.
        /// </summary>
        public string OtherInfo1
        {
            get
            {
                // Text read through GetString.
                return m_OtherInfo1.GetString();
            }
            set
            {
                m_OtherInfo1.Value = value;
            }
        }

        /// <summary> 
        /// Propriedade da Branch
        /// </summary>
        public string Branch
        {
            get
            {
                // Branch text read through GetString.
                return m_Branch.GetString();
            }
            set
            {
                m_Branch.Value = value;
            }
        }

        /// <summary> 
        /// Objeto referente ao Nome do arquivo utilizado como Layout na emissão dos bôletos e remessas.
        /// </summary>
        public Archive Archive
        {
            get
            {
                // There are three cases. First, a nonzero ArchiveId with nothing cached loads the
                // archive. Second, ArchiveId 0 with nothing cached creates a blank one. Third,
                // anything cached is returned as is. Example: with ArchiveId 7 and an empty cache,
                // the first read loads archive 7, and later reads return that cached object
                // without another load.
                if ((ArchiveId != 0) && (m_Archive == null))
                    Archive = DbMeldeVel.GetByKey<Archive>(ArchiveId);
                else if (m_Archive == null)
                    return m_Archive = DbMeldeVel.CreateObject<Archive>();

                return m_Archive;
            }
            set
            {
                // A null value throws NullReferenceException here, before anything is changed.
                ArchiveId = value.ID;

                // The file properties have private setters, and only this setter assigns them, so
                // they always describe the last archive assigned.
                FileName = value.FileName;
                FileType = value.FileType;
                FileDate = value.FileDate;

                // Cached last, after the ID and file data have been copied.
                m_Archive = value;
            }
        }

        /// <summary>
        /// Nome do arquivo físico referente a Licença.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Data do arquivo físico referente a Licença.
        /// </summary>
        public DateTime FileDate { get; private set; }

        /// <summary>
        /// Tipo de documento Físico referente a Licença.
        /// </summary>
        public string FileType { get; private set; }

        /// <summary> 
        /// Código do Banco.
        /// </summary>
        public string BankCode
        {
            get { return m_BankCode.GetString(); }
            set { m_BankCode.Value = value; }
        }

        /// <summary> 
        /// Código da Carteira.
        /// </summary>
        public string WalletCode
        {
            get { return m_WalletCode.GetString(); }
            set { m_WalletCode.Value = value; }
        }

        /// <summary> 
        /// Campo que determina se os campos devem ser puxados da configurações do banco ou não.
        /// </summary>
        public bool SourceBank
        {
            get { return m_SourceBank.GetBoolean(); }
            set { m_SourceBank.Value = value; }
        }

        /// <summary> 
        /// Forma de emissão oficial do banco.
        /// </summary>
        public string LayoutRemessa
        {
            get { return m_LayoutRemessa.GetString(); }
            set { m_LayoutRemessa.Value = value; }
        }

        /// <summary> 
        /// Nome da carteira bancária.
        /// </summary>
        public string CarteiraNome
        {
            get { return m_CarteiraNome.GetString(); }
            set { m_CarteiraNome.Value = value; }
        }

        /// <summary> 
        /// Sacador/avalista utilizado na remessa.
        /// </summary>
        public string SacadorAvalista
        {
            get { return m_SacadorAvalista.GetString(); }
            set { m_SacadorAvalista.Value = value; }
        }

        /// <summary> 
        /// CPF/CNPJ do sacador/avalista utilizado na remessa.
        /// </summary>
        public string CnpjCpfSacador
        {
            get { return m_CnpjCpfSacador.GetString(); }
            set { m_CnpjCpfSacador.Value = value; }
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Evento antes de gravar, utilizado para salvar o arquivo físico.
        /// </summary>
        private void ContractBankLicense_OnBeforeSave(object sender, TableAdapterEventArgs e)
        {
            // Makes sure LogCollection is not null before the archive work below.
            if (this.LogCollection == null)
                this.LogCollection = new List<Log>();

            // Reading Archive here can load or create it first. States other than Inserted and
            // Updated do no archive work.
            switch (Archive.StateRecord)
            {
                case eState.Inserted:
                    // The archive is added before its ID is read, so the license gets the ID that
                    // the archive holds after Add.
                    Archive.Add();
                    // Without this, a license saved together with a new archive would keep
                    // ArchiveId 0 and lose the link.
                    ArchiveId = Archive.ID;
                    break;
                case eState.Updated:
                    // An edited archive is written back; ArchiveId is unchanged because the
                    // archive already exists.
                    Archive.Update();
                    break;
            }
        }

        /// <summary>
        /// Evento após o select, utilizado para buscar o objeto de Archive.
        /// </summary>
        private void ContractBankLicense_OnAfterSelect(object sender, TableAdapterEventArgs e)
        {
            // Replaces any cached archive with the one matching the ArchiveId just selected, and
            // goes through the setter so the file data follows.
            Archive = DbMeldeVel.GetByKey<Archive>(ArchiveId);
        }

        /// <summary>
        /// Evento antes de remover, utilizado para remover o arquivo físico.
        /// </summary>
        private void ContractBankLicense_OnBeforeRemove(object sender, TableAdapterEventArgs e)
        {
            // Same null guard as the save handler.
            if (this.LogCollection == null)
                this.LogCollection = new List<Log>();

            // If nothing is cached and ArchiveId is 0, the getter creates a blank Archive, and
            // Remove is called on that.
            Archive.Remove();
        }

        #endregion
    }
}
