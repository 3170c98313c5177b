/*
 * Maps a protest group table. Each row holds an id, a description, a number of days, and three
 * flags: business-day counting, protest message and no-protest. The same handler runs on both the
 * before-add and the before-update events and throws when the description is blank or the day
 * count is zero. Every property reads and writes its TableAdapterField directly, with no
 * conversion.
 */
using System;
using Nampula.DI;
using System.Data;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.InstructionsProtest
{
    /// <summary>
    /// Representa uma tabela de grupo de protesto
    /// </summary>
    public class InstructionProtest : TableAdapter
    {
        /// <summary>
        /// The table name gets the shared prefix from DataBaseConstants.PrefixoDeTabela, like the
        /// other tables in this library.
        /// </summary>
        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("InstructionProtest");
        }

        public struct FieldsName
        {
            public static readonly string Id = "Id";
            public static readonly string Description = "Description";
            public static readonly string Days = "Days";
            public static readonly string ProtestInBusinessDays = "ProtestInBusinessDays";
            public static readonly string MessageProtest = "MessageProtest";
            public static readonly string NaoProtesta = "NaoProtesta";
        }

        public struct DescriptionName
        {
            public static readonly string Id = "Código";
            public static readonly string Description = "Descrição";
            public static readonly string Days = "Dias";
            public static readonly string ProtestInBusinessDays = "Protesto em Dias Úteis";
            public static readonly string MessageProtest = "Mensagem de Protesto";
            public static readonly string NaoProtesta = "Não Protesta";
        }

        public InstructionProtest()
            : base(Definition.TableName, false)
        {
            // One handler serves both events, so add and update enforce identical rules.
            this.OnBeforeAdd += new TableAdapterEventHandler(ProtestSource_OnBeforeSave);
            this.OnBeforeUpdate += new TableAdapterEventHandler(ProtestSource_OnBeforeSave);
        }

        private readonly TableAdapterField m_Id = new TableAdapterField(FieldsName.Id, DescriptionName.Id, DbType.Int32, 11, 0, true, true);
        private readonly TableAdapterField m_Description = new TableAdapterField(FieldsName.Description, DescriptionName.Description, 60);
        private readonly TableAdapterField m_Days = new TableAdapterField(FieldsName.Days, DescriptionName.Days, DbType.Int32);
        private readonly TableAdapterField m_ProtestInBusinessDays = new TableAdapterField(FieldsName.ProtestInBusinessDays, DescriptionName.ProtestInBusinessDays, DbType.Boolean);
        private readonly TableAdapterField m_MessageProtest = new TableAdapterField(FieldsName.MessageProtest, DescriptionName.MessageProtest, DbType.Boolean);
        private readonly TableAdapterField m_NaoProtesta = new TableAdapterField(FieldsName.NaoProtesta, DescriptionName.NaoProtesta, DbType.Boolean);

        /// <summary>
        /// The description must contain at least one non-whitespace character, so "  " fails. Days
        /// must be non-zero, which means a negative value such as -3 passes this check.
        /// </summary>
        private void ProtestSource_OnBeforeSave(object sender, TableAdapterEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.Description))
                throw new Exception("Descrição do grupo é obrigatório.");
            if (this.Days == 0)
                throw new Exception("Dias de protesto é obrigatório.");
        }

        public int Id
        {
            get { return m_Id.GetInt32(); }
            set { m_Id.Value = value; }
        }

        public string Description
        {
            get { return m_Description.GetString(); }
            set { m_Description.Value = value; }
        }

        public int Days
        {
            get { return m_Days.GetInt32(); }
            set { m_Days.Value = value; }
        }

        public bool ProtestInBusinessDays
        {
            get { return m_ProtestInBusinessDays.GetBoolean(); }
            set { m_ProtestInBusinessDays.Value = value; }
        }

        public bool MessageProtest
        {
            get { return m_MessageProtest.GetBoolean(); }
            set { m_MessageProtest.Value = value; }
        }

        /// <summary>
        /// Stored like the other two flags as a DbType.Boolean field. The save check looks at no
        /// flag, so every combination of the three is accepted.
        /// </summary>
        public bool NaoProtesta
        {
            get { return m_NaoProtesta.GetBoolean(); }
            set { m_NaoProtesta.Value = value; }
        }
    }
}
