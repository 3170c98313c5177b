/*
 * Maps a bank-return configuration row onto its table through the TableAdapter base, and keeps its
 * list of ReturnBankConfigurationReason lines in step with it. The row is matched on bank,
 * occurrence code and mode. The default constructor wires the base's events. Before an add or
 * update, the header and its lines are validated. After an add or update, every line is stamped
 * with the header ID and passed to SaveLines. After a select the lines are reloaded by that ID,
 * and before a remove they are reloaded, marked Delete and saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nampula.DI;
using Nampula.Framework;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using Nampula.DI.B1.Banks;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    public class ReturnBankConfiguration : TableAdapter
    {
        /// <summary>
        /// One shared Bank instance with settable properties, so a change made through this field
        /// is seen by every reader of it.
        /// </summary>
        public static readonly Bank BancoCifra = new Bank() { AbsEntry = 99, BankCode = "233", BankName = "BANCO CIFRA" };

        #region Propriedades da Classe

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ReturnOfBankConfiguration");
        }

        public struct FieldsName
        {
            public static readonly string ID = "ID";
            public static readonly string Bank = "Bank";
            public static readonly string OccurrenceCode = "OccurrenceCode";
            public static readonly string OccurrenceName = "OccurrenceName";
            public static readonly string Situation = "Situation";
            public static readonly string ModeId = "ModeId";
            public static readonly string StatusOccurrence = "StatusOccurrence";
            public static readonly string BoeStatusId = "BoeStatusId";
        }

        public struct FieldsDescription
        {
            public static readonly string ID = "Código";
            public static readonly string Bank = "Banco";
            public static readonly string OccurrenceCode = "Ocorrência";
            public static readonly string OccurrenceName = "Descrição";
            public static readonly string Situation = "Situação";
            public static readonly string ModeId = "Modalidade";
            public static readonly string BoeStatusId = "Status";
        }

        /// <summary>
        /// Key column whose value is copied into each reason's ReturnConfigId and compared in
        /// ExistRecord.
        /// </summary>
        private readonly TableAdapterField m_ID = new TableAdapterField(FieldsName.ID, FieldsDescription.ID, System.Data.DbType.Int32, 11, 0, true, true);
        private readonly TableAdapterField m_Bank = new TableAdapterField(FieldsName.Bank, FieldsDescription.Bank, System.Data.DbType.Int32);
        private readonly TableAdapterField m_OccurrenceCode = new TableAdapterField(FieldsName.OccurrenceCode, FieldsDescription.OccurrenceCode, System.Data.DbType.Int32);
        private readonly TableAdapterField m_OccurrenceName = new TableAdapterField(FieldsName.OccurrenceName, FieldsDescription.OccurrenceName, 200);
        private readonly TableAdapterField m_Situation = new TableAdapterField(FieldsName.Situation, FieldsDescription.Situation, System.Data.DbType.Int32);
        private readonly TableAdapterField m_ModeId = new TableAdapterField(FieldsName.ModeId, FieldsDescription.ModeId, System.Data.DbType.Int32);
        private readonly TableAdapterField m_BoeStatusId = new TableAdapterField(FieldsName.BoeStatusId, FieldsDescription.BoeStatusId, System.Data.DbType.Int32);

        #endregion

        #region Construtores

        /// <summary>
        /// Reasons starts as an empty list, so the before-save checks see no lines rather than null
        /// on a fresh object. One handler serves both add and update before the write, and another
        /// serves both after it, so inserts and edits get the same checks and line handling.
        /// </summary>
        public ReturnBankConfiguration() : base(Definition.TableName, false)
        {
            Reasons = new List<ReturnBankConfigurationReason>();
            OnBeforeUpdate += ReturnOfBankConfiguration_OnBeforeSave;
            OnBeforeAdd += ReturnOfBankConfiguration_OnBeforeSave;
            OnAfterSelect += ReturnBankConfiguration_OnAfterSelect;
            OnAfterAdd += ReturnBankConfiguration_OnAfterSave;
            OnAfterUpdate += ReturnBankConfiguration_OnAfterSave;
            OnBeforeRemove += ReturnBankConfiguration_OnBeforeRemove;
        }

        public ReturnBankConfiguration(ReturnBankConfiguration returnBankConfiguration)
        {
            CopyBy(returnBankConfiguration);

            // Assigns the same list reference, so the copy and the source share one Reasons list.
            Reasons = returnBankConfiguration.Reasons;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Runs after the header row is written, and overwrites each line's ReturnConfigId with
        /// this ID. The line's own before-save check throws while ReturnConfigId is zero.
        /// </summary>
        private void ReturnBankConfiguration_OnAfterSave(object Sender, TableAdapterEventArgs e)
        {
            Reasons.ForEach(c => c.ReturnConfigId = ID);
            SaveLines(Reasons);
        }

        void ReturnBankConfiguration_OnBeforeRemove(object Sender, TableAdapterEventArgs e)
        {
            // Reloads from the database by this ID rather than trusting the in-memory list, so
            // every stored line is marked Delete, including ones already dropped from Reasons.
            Reasons = DbMeldeVel.GetAll<ReturnBankConfigurationReason>(
                new KeyValuePair<string, object>(ReturnBankConfigurationReason.FieldsName.ReturnConfigId, ID));

            Reasons.SetState(eState.Delete);

            SaveLines(Reasons);
        }

        void ReturnBankConfiguration_OnAfterSelect(object Sender, TableAdapterEventArgs e)
        {
            // Replaces Reasons with the stored lines for the ID just read, discarding any unsaved
            // lines held in memory.
            Reasons = DbMeldeVel.GetAll<ReturnBankConfigurationReason>(
                new KeyValuePair<string, object>(ReturnBankConfigurationReason.FieldsName.ReturnConfigId, ID));
        }
        #endregion

        #region MyRegion

        public int ID
        {
            set { m_ID.Value = value; }
            get { return m_ID.GetInt32(); }
        }

        public int Bank
        {
            set { m_Bank.Value = value; }
            get { return m_Bank.GetInt32(); }
        }

        public int OccurrenceCode
        {
            set { m_OccurrenceCode.Value = value; }
            get { return m_OccurrenceCode.GetInt32(); }
        }

        public string OccurrenceName
        {
            set { m_OccurrenceName.Value = value; }
            get { return m_OccurrenceName.GetString(); }
        }

        public int Situation
        {
            set { m_Situation.Value = value; }
            get { return m_Situation.GetInt32(); }
        }

        public int ModeId
        {
            set { m_ModeId.Value = value; }
            get { return m_ModeId.GetInt32(); }
        }

        public BoeModeEnum ModeIdEnum
        {
            set { ModeId = value.To<int>(); }
            // The cast does not check the value, so a stored number with no BoeModeEnum member
            // comes back as that raw number.
            get { return (BoeModeEnum) ModeId; }
        }

        public int BoeStatusId
        {

            set { m_BoeStatusId.Value = value; }
            get { return m_BoeStatusId.GetInt32(); }
        }

        public BoeStatusEnum BoeStatusIdEnum
        {
            set { m_BoeStatusId.Value = value.To<int>(); }
            get { return (BoeStatusEnum) m_BoeStatusId.GetInt32(); }
        }

        public List<ReturnBankConfigurationReason> Reasons { get; set; }

        #endregion

        #region Publics Methods

        public bool GetByKey(int pID)
        {
            // ID keeps pID even when the base lookup finds no row.
            ID = pID;
            return GetByKey();
        }
        #endregion
        void ReturnOfBankConfiguration_OnBeforeSave(object Sender, TableAdapterEventArgs e)
        {
            // Lines in Delete state are left out, so a removed line does not clash with its
            // replacement. For example, a deleted Priority 1 line plus a live Priority 1 line
            // pass, while two live Priority 1 lines throw.
            var lstNoExcluded = Reasons.Where(c => c.StateRecord != eState.Delete).ToList();

            if (lstNoExcluded.GroupBy(c => c.Priority).Any(c => c.Count() > 1))
                throw new Exception(@"Deve haver somente uma prioridade para cada motivo");
            // ReasonId is compared as text, so "01" and "1" count as different reasons.
            if (lstNoExcluded.GroupBy(c => c.ReasonId).Any(c => c.Count() > 1))
                throw new Exception(@"Deve haver somente um N° de Motivo para cada linha");
            if (Bank == 0) throw new Exception(@"O campo [Banco] não pode ficar em branco");
            if (string.IsNullOrEmpty(OccurrenceName)) throw new Exception(@"O campo [Descrição] não pode ficar em branco");
            // Passing the current ID keeps an update from matching its own row.
            if(ExistRecord(Bank, OccurrenceCode, ModeId, ID)) throw new Exception(@"Já existe essa configuração cadastrada");
        }

        /// <summary>
        /// Reports a clash only when a row with the same bank, occurrence and mode exists and the
        /// first one returned has another ID. Example: saving a new record with ID 0 while row 5
        /// exists returns true; saving row 5 itself returns false.
        /// </summary>
        public bool ExistRecord(int pBank, int pOccurrence, int pModeId, int pID)
        {
            var query = new TableQuery(this, false);
            query.Where.Add(new QueryParam(m_Bank, pBank));
            query.Where.Add(new QueryParam(m_OccurrenceCode, pOccurrence));
            query.Where.Add(new QueryParam(m_ModeId, pModeId));

            var lst = FillCollection<ReturnBankConfiguration>(query);

            return !lst.IsEmpty() && !(pID ==lst.First().ID);
        }

        public List<ReturnBankConfiguration> GetByBank(int pBank)
        {
            var query = new TableQuery(this, false);
            query.Where.Add(new QueryParam(m_Bank, pBank));

            return FillCollection<ReturnBankConfiguration>(query);
        }
    }
}
