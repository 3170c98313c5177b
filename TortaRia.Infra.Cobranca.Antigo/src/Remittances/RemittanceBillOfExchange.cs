/*
 * Maps one row of the prefixed RemittanceBillOfExchange table, which ties a bill of exchange to a
 * remittance batch. The row also keeps values captured for that link: the status to apply on
 * cancellation, the due date and installment value from before a change, a commissioned discount
 * as a value and as a percentage, and an NFS-e number. Each property reads and writes one
 * TableAdapterField. The FieldsName entry for a field is its column name, and its Description
 * entry is its display label.
 */
using System;
using System.Data;
using Nampula.DI;
using Nampula.Framework;

using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.Remittances
{
    public class RemittanceBillOfExchange : TableAdapter
    {

        #region Struct

        /// <summary>
        /// Holds the table name, built with the shared table prefix from DataBaseConstants.
        /// </summary>
        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("RemittanceBillOfExchange");
        }
        public struct FieldsName
        {
            public static readonly string ID = "ID";
            /// <summary>
            /// The column is named "BillOfExchange" while the property is BillOfExchangeID;
            /// anything that addresses the column by name must use this string.
            /// </summary>
            public static readonly string BillOfExchangeID = "BillOfExchange";
            public static readonly string RemittanceID = "RemittanceID";
            public static readonly string CancelBoeStatus = "CancelBoeStatus";
            public static readonly string BoeDueDate = "BoeDueDate";
            public static readonly string BoeInstallmentValue = "BoeInstallmentValue";
            public static readonly string DescontoComissionadoValor = "DescontoComissionadoValor";
            public static readonly string DescontoComissionadoPercentual = "DescontoComissionadoPercentual";
            public static readonly string NumeroNfse = "NumeroNfse";
        }

        /// <summary>
        /// Display labels; several repeat the column name verbatim while others are Portuguese
        /// captions.
        /// </summary>
        public struct Description
        {
            public static readonly string ID = "ID";
            public static readonly string BillOfExchangeID = "Boleto";
            public static readonly string RemittanceID = "Lote de Remessa";
            public static readonly string CancelBoeStatus = "CancelBoeStatus";
            public static readonly string BoeDueDate = "BoeDueDate";
            public static readonly string BoeInstallmentValue = "BoeInstallmentValue";
            public static readonly string DescontoComissionadoValor = "Desconto Comissionado";
            public static readonly string DescontoComissionadoPercentual = "Desconto Comissionado %";
            public static readonly string NumeroNfse = "Número da NFS-e"; 
        }

        #endregion

        #region Fields

        /// <summary>
        /// Only the ID field passes a null description and the extra arguments (11, 0, true, true);
        /// RemittanceFile declares its Id the same way.
        /// </summary>
        TableAdapterField m_ID                           = new TableAdapterField(FieldsName.ID, null, DbType.Int32, 11, 0, true, true);
        TableAdapterField m_RemittanceID                 = new TableAdapterField(FieldsName.RemittanceID, Description.RemittanceID, DbType.Int32);
        TableAdapterField m_BillOfExchangeID             = new TableAdapterField(FieldsName.BillOfExchangeID, Description.BillOfExchangeID, DbType.Int64);
        TableAdapterField m_CancelBoeStatus              = new TableAdapterField(FieldsName.CancelBoeStatus, Description.CancelBoeStatus, DbType.Int64);
        TableAdapterField m_BoeDueDate                   = new TableAdapterField(FieldsName.BoeDueDate, Description.BoeDueDate, DbType.DateTime);
        TableAdapterField m_BoeInstallmentValue          = new TableAdapterField(FieldsName.BoeInstallmentValue, Description.BoeInstallmentValue, DbType.Decimal);
        TableAdapterField m_DescontoComissionadoValor    = new TableAdapterField(FieldsName.DescontoComissionadoValor, Description.DescontoComissionadoValor, DbType.Decimal);
        TableAdapterField m_DescontoComissionadoPercentual = new TableAdapterField(FieldsName.DescontoComissionadoPercentual, Description.DescontoComissionadoPercentual, DbType.Decimal);
        /// <summary>
        /// Built with a length of 250 in place of a DbType, unlike the numeric and date fields
        /// above.
        /// </summary>
        TableAdapterField m_NumeroNfse                   = new TableAdapterField(FieldsName.NumeroNfse, Description.NumeroNfse, 250);

        #endregion

        #region Construtores

        /// <summary>
        /// The table name comes from Definition, so every instance targets the prefixed table.
        /// </summary>
        public RemittanceBillOfExchange() : base(RemittanceBillOfExchange.Definition.TableName, false) { }


        #endregion

        #region Propriedades

        /// <summary>
        /// Id de relacion da remessa com boleto
        /// </summary>
        public int ID
        {
            // Reads the stored value as Int32 through the field accessor; a new row starts from
            // whatever that accessor yields for an unset field.
            get { return m_ID.GetInt32(); }
            set { m_ID.Value = value; }
        }

        /// <summary>
        /// Id do Boleto
        /// </summary>
        public int BillOfExchangeID
        {
            get { return m_BillOfExchangeID.GetInt32(); }
            set { m_BillOfExchangeID.Value = value; }
        }

        /// <summary>
        /// Id da Remessa
        /// </summary>
        public int RemittanceID
        {
            get { return m_RemittanceID.GetInt32(); }
            set { m_RemittanceID.Value = value; }
        }

        /// <summary>
        /// Status do boleto a ser cancelado        
        /// </summary>
        public BoeStatusEnum CancelBoeStatus
        {
            // Stored as an integer: the getter casts it back to BoeStatusEnum and the setter
            // converts the enum with To<int>, so the column holds the enum's numeric value.
            get { return (BoeStatusEnum)m_CancelBoeStatus.GetInt32(); }
            set { m_CancelBoeStatus.Value = value.To<int>(); }
        }

        /// <summary>
        /// Data de vencimento antes da alteração
        /// </summary>
        public DateTime BoeDueDate
        {
            get { return m_BoeDueDate.GetDateTime(); }
            set { m_BoeDueDate.Value = value; }
        }
        /// <summary>
        /// Valor da parcela antes da alteração
        /// </summary>
        public decimal BoeInstallmentValue
        {
            get { return m_BoeInstallmentValue.GetDecimal(); }
            set { m_BoeInstallmentValue.Value = value; }
        }

        /// <summary>
        /// Commissioned discount as an absolute amount, kept in a Decimal column next to the
        /// percentage below.
        /// </summary>
        public decimal DescontoComissionadoValor
        {
            get { return m_DescontoComissionadoValor.GetDecimal(); }
            set { m_DescontoComissionadoValor.Value = value; }
        }
        
        /// <summary>
        /// The same discount as a percentage, also Decimal; nothing in this class keeps the two
        /// values consistent with each other.
        /// </summary>
        public decimal DescontoComissionadoPercentual
        {
            get { return m_DescontoComissionadoPercentual.GetDecimal(); }
            set { m_DescontoComissionadoPercentual.Value = value; }
        }
        public string NumeroNfse
        {
            // NFS-e number stored as text, sized by the 250 declared on its field.
            get => m_NumeroNfse.GetString();
            set => m_NumeroNfse.Value = value;
        }

        #endregion

    }
}
