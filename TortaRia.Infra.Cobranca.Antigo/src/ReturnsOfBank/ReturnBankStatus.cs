/*
 * Provides the fixed set of bank-return statuses as a domain table keyed by ReturnBankStatusType.
 * The handler subscribed in the constructor fills InicialValues with one row per status and its
 * Portuguese label, so a new status needs a row there as well as an enum member.
 */
using System.Collections.Generic;

using Nampula.DI;

using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    /// <summary>
    /// Dados de configuração / código mapeados e seus desmembramentos referente as ocorrências dos retornos
    /// </summary>
    public class ReturnBankStatus : TableAdapterDomain<ReturnBankStatusType>
    {
        #region Definition Code
        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("ReturnBankStatus");
        }
        #endregion

        #region Construtor
        public ReturnBankStatus()
            : base(Definition.TableName)
        {
            // Subscribed in every constructor call, so the instances built inside the handler
            // carry the same handler too.
            OnBeforeLoadValues += new TableAdapterEventHandler(ReturnBankStatus_OnBeforeLoadValues);
        }
        #endregion

        #region Métodos

        private void ReturnBankStatus_OnBeforeLoadValues(object Sender, TableAdapterEventArgs e)
        {
            #region Inicializa valores default dos status de retornos bancários
            // A fresh list is built each time the event fires. Its four rows pair None, Open,
            // Validated and Processed with their labels, and each enum member becomes the row's
            // ID.
            InicialValues = new List<TableAdapter>
            {
                new ReturnBankStatus()
                {
                    ID = ReturnBankStatusType.None,
                    Description = "Não Informado"
                }
                ,new ReturnBankStatus()
                {
                    ID = ReturnBankStatusType.Open,
                    Description = "Em Aberto"
                }
                ,new ReturnBankStatus()
                {
                    ID = ReturnBankStatusType.Validated,
                    Description = "Validado"
                }
                ,new ReturnBankStatus()
                {
                    ID = ReturnBankStatusType.Processed,
                    Description = "Processado"
                }
            };
            #endregion
        }

        #endregion
    }
}
