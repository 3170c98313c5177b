/*
 * Domain table of remittance statuses, keyed by RemittanceStatusType, with a description for each
 * status. Before values are loaded, a handler supplies the initial rows None, Open, Cancel and
 * Processed, each with its Portuguese label.
 */
using System.Collections.Generic;
using Nampula.DI;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.Remittances
{
    public class RemittanceStatus : TableAdapterDomain<RemittanceStatusType>
    {
        #region Struct
        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("RemittanceStatus");
        }
        #endregion

        #region Construtor

        public RemittanceStatus() : base(Definition.TableName) 
        {
            OnBeforeLoadValues += RemittanceStatus_OnBeforeLoadValues;
        }

        private void RemittanceStatus_OnBeforeLoadValues(object Sender, Nampula.DI.TableAdapterEventArgs e)
        {
            // Replaces InicialValues each time the event fires, so the seed list holds exactly
            // these four entries.
            InicialValues = new List<TableAdapter>
            {
                new RemittanceStatus() { ID = RemittanceStatusType.None, Description = "Não Informado" },
                new RemittanceStatus() { ID = RemittanceStatusType.Open, Description = "Em Aberto" },
                new RemittanceStatus() { ID = RemittanceStatusType.Cancel, Description = "Cancelada" },
                new RemittanceStatus() { ID = RemittanceStatusType.Processed, Description = "Processada" }
            };
        }

        #endregion
    }
}
