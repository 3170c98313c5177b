/*
 * Defines the lookup table of modes for which date drives interest on overdue boletos, plus
 * predicates over its enum. Before values load, the handler rebuilds the initial rows with four
 * entries: not informed, the boleto generation date, a user field on the installment, and deciding
 * at generation time. The extension methods test for three of these; NotInformed has no predicate
 * of its own.
 */
using Nampula.DI;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public class DueDateInterestBoeMode : TableAdapterDomain<DueDateInterestBoeModeEnum>
    {
        public DueDateInterestBoeMode()
         : base(Definition.TableName)
        {
            this.OnBeforeLoadValues += new TableAdapterEventHandler(BoeDueDateInterestMode_OnBeforeLoadValues);
        }

        void BoeDueDateInterestMode_OnBeforeLoadValues(object Sender, TableAdapterEventArgs e)
        {
            this.InicialValues.Clear();
            // A fresh list on each load keeps the table at exactly these four rows, however many
            // times values are loaded.
            this.InicialValues = new System.Collections.Generic.List<TableAdapter>
            {
                new DueDateInterestBoeMode{ID = DueDateInterestBoeModeEnum.NotInformed, Description = "Nao Informado"},
                new DueDateInterestBoeMode(){ID = DueDateInterestBoeModeEnum.DateOfCreateBoe, Description = "Considerar a data de geração do boleto"},
                new DueDateInterestBoeMode(){ID = DueDateInterestBoeModeEnum.InstallField, Description = "Considerar um campo de usuário na parcela"},
                new DueDateInterestBoeMode(){ID = DueDateInterestBoeModeEnum.WhenCreate, Description = "Decidir na geração do boleto atrasado"}
            };
        }

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("DueDateInterestBoeMode");
        }

       
    }
    public static class DueDateInterestBoeExtention
    {
        public static bool IsDateOfCreateBoe(this DueDateInterestBoeModeEnum dueDateBoeMode)
        {
            return dueDateBoeMode == DueDateInterestBoeModeEnum.DateOfCreateBoe;
        }
        public static bool IsInstallField(this DueDateInterestBoeModeEnum dueDateBoeMode)
        {
            return dueDateBoeMode == DueDateInterestBoeModeEnum.InstallField;
        }
        /// <summary>
        /// This is a predicate despite its verb-like name: it is true only for the WhenCreate
        /// member and false for the other three.
        /// </summary>
        public static bool WhenCreate(this DueDateInterestBoeModeEnum dueDateBoeMode)
        {
            return dueDateBoeMode == DueDateInterestBoeModeEnum.WhenCreate;
        }

    }

}
