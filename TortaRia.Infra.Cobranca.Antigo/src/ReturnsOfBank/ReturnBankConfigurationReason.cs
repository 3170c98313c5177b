/*
 * Maps one reason line of a bank-return configuration onto its own table through the TableAdapter
 * base, with ReturnConfigId holding the owning header's ID. The header loads, stamps, saves and
 * deletes these lines; this class only validates its own fields before an add or update. Mode and
 * status are each stored in one int column and exposed both as a raw int and as a BoeModeEnum or
 * BoeStatusEnum view over that same storage.
 */
using System.Data;
using Nampula.DI;
using Nampula.Framework;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    public class ReturnBankConfigurationReason : TableAdapter
    {
        #region Propriedades da Classe

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ReturnOfBankConfigurationReason");
        }
        /// <summary>
        /// Column names; the header searches this table by ReturnConfigId when it loads or deletes
        /// its lines.
        /// </summary>
        public struct FieldsName
        {
            public static readonly string Id = "Id";
            public static readonly string ReturnConfigId = "ReturnConfigId";
            public static readonly string Priority = "Priority";
            public static readonly string ReasonId = "ReasonId";
            public static readonly string ReasonName = "ReasonName";
            public static readonly string SituationId = "SituationId";
            public static readonly string ModeId = "ModeId";
            public static readonly string StatusId = "StatusId";
        }
        public struct FieldsDescription
        {
            public static readonly string Id = "Código";
            public static readonly string ReturnConfigId = "N° Configuração do Retorno";
            public static readonly string Priority = "Prioridade";
            public static readonly string ReasonId = "N° do Motivo";
            public static readonly string ReasonName = "Descrição";
            public static readonly string SituationId = "Situação";
            public static readonly string ModeId = "Modalidade";
            public static readonly string StatusId = "Status";
        }

        /// <summary>
        /// The line's own key, distinct from ReturnConfigId, which holds the header's key.
        /// </summary>
        private readonly TableAdapterField m_Id = new TableAdapterField(FieldsName.Id, FieldsDescription.Id, DbType.Int32, 11, 0, true, true);
        /// <summary>
        /// Filled in by the header after the header row is saved, and must be nonzero when this
        /// line's before-save check runs.
        /// </summary>
        private readonly TableAdapterField m_ReturnConfigId = new TableAdapterField(FieldsName.ReturnConfigId, FieldsDescription.ReturnConfigId, DbType.Int32);
        private readonly TableAdapterField m_Priority = new TableAdapterField(FieldsName.Priority, FieldsDescription.Priority, DbType.Int32);
        /// <summary>
        /// Built with a size instead of a DbType and read back with GetString, so reason numbers
        /// are text and are compared as strings in the header's duplicate check.
        /// </summary>
        private readonly TableAdapterField m_ReasonId = new TableAdapterField(FieldsName.ReasonId, FieldsDescription.ReasonId, 5);
        private readonly TableAdapterField m_ReasonName = new TableAdapterField(FieldsName.ReasonName, FieldsDescription.ReasonName, 300);
        private readonly TableAdapterField m_SituationId = new TableAdapterField(FieldsName.SituationId, FieldsDescription.SituationId, DbType.Int32);
        private readonly TableAdapterField m_ModeId = new TableAdapterField(FieldsName.ModeId, FieldsDescription.ModeId, DbType.Int32);
        private readonly TableAdapterField m_StatusId = new TableAdapterField(FieldsName.StatusId, FieldsDescription.StatusId, DbType.Int32);
        #endregion

        #region Construtores

        /// <summary>
        /// Only the before-add and before-update events are hooked, both to the same validation;
        /// selecting and removing lines is driven from the header's handlers.
        /// </summary>
        public ReturnBankConfigurationReason() : base(Definition.TableName, false)
        {
            OnBeforeUpdate += ReturnOfBankConfiguration_OnBeforeSave;
            OnBeforeAdd += ReturnOfBankConfiguration_OnBeforeSave;
        }
        #endregion

        #region Propriedades da Instancia

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [Id]
        /// </summary>
        public int Id
        {
            set { m_Id.Value = value; }
            get { return m_Id.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [ReturnConfigId]
        /// </summary>
        public int ReturnConfigId
        {
            set { m_ReturnConfigId.Value = value; }
            get { return m_ReturnConfigId.GetInt32(); }
        }

        /// <summary>
        /// Must be nonzero here and unique among the header's non-deleted lines, the second rule
        /// being checked by the header.
        /// </summary>
        public int Priority
        {
            set { m_Priority.Value = value; }
            get { return m_Priority.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [ReasonId]
        /// </summary>
        public string ReasonId
        {

            set { m_ReasonId.Value = value; }
            get { return m_ReasonId.GetString(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [ReasonName]
        /// </summary>
        public string ReasonName
        {

            set { m_ReasonName.Value = value; }
            get { return m_ReasonName.GetString(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [SituationId]
        /// </summary>
        public int SituationId
        {

            set { m_SituationId.Value = value; }
            get { return m_SituationId.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [ModeId]
        /// </summary>
        public int ModeId
        {

            set { m_ModeId.Value = value; }
            get { return m_ModeId.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [ModeEnum]
        /// </summary>
        public BoeModeEnum ModeEnum
        {

            // Writes the same m_ModeId storage as ModeId. An int with no matching member is
            // returned as that raw value.
            set { m_ModeId.Value = value.To<int>(); }
            get { return (BoeModeEnum)m_ModeId.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [StatusId]
        /// </summary>
        public int StatusId
        {

            set { m_StatusId.Value = value; }
            get { return m_StatusId.GetInt32(); }
        }

        /// <summary>
        /// Retorna ou atribui o valor da propriedade [StatusEnum]
        /// </summary>
        public BoeStatusEnum StatusEnum
        {
            // Shares m_StatusId with StatusId. The before-save check refuses BoeStatusEnum.None,
            // so a line saved without setting a status is rejected.
            set { m_StatusId.Value = value.To<int>(); }
            get { return (BoeStatusEnum)m_StatusId.GetInt32(); }
        }


        #endregion

        #region Private Events
        /// <summary>
        /// The checks run in order and the first failing one throws, so a line missing several
        /// fields reports only the first. SituationId and ReasonName are not checked.
        /// </summary>
        void ReturnOfBankConfiguration_OnBeforeSave(object sender, TableAdapterEventArgs e)
        {
            if (ReturnConfigId == 0) throw new Exception(@"O campo [Banco] não pode ficar em branco");
            // Whitespace-only reason numbers are refused, whereas the header's description check
            // uses IsNullOrEmpty.
            if (string.IsNullOrWhiteSpace(ReasonId)) throw new Exception(@"O campo [Motivo] não pode ficar em banco");
            if (StatusEnum == BoeStatusEnum.None) throw new Exception(@"O campo [Status] não pode ser [Não Informado]");
            if (ModeEnum == BoeModeEnum.None) throw new Exception(@"O campo [Modalidade] não pode ser [Não definido]");
            // Only zero is refused; negative priorities pass this check.
            if (Priority == 0) throw new Exception(@"O campo [Prioridade] não pode ficar em banco ou com zero [0]");
        }
        #endregion
    }
}
