/*
 * Supplies the fixed lookup table of advancement-discount modes for boletos. The table name is
 * built with the shared table prefix. Each time values are about to be loaded, the handler
 * replaces the initial rows with three entries, one per enum member, each paired with a Portuguese
 * description.
 */
using Nampula.DI;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public class AdvancementDiscountBoeMode : TableAdapterDomain<AdvancementDiscountBoeEnum>
    {

        public AdvancementDiscountBoeMode()
               : base(Definition.TableName)
        {
            this.OnBeforeLoadValues += AdvancementDiscountBoeMode_OnBeforeLoadValues;
        }

        void AdvancementDiscountBoeMode_OnBeforeLoadValues(object sender, TableAdapterEventArgs args)
        {
            this.InicialValues.Clear();
            // A new list is assigned on every load, so repeated loads yield the same three rows
            // rather than piling up duplicates.
            InicialValues = new System.Collections.Generic.List<TableAdapter>
            {
                new AdvancementDiscountBoeMode {ID = AdvancementDiscountBoeEnum.None, Description = "Não definido"},
                new AdvancementDiscountBoeMode() {ID = AdvancementDiscountBoeEnum.PercentualFixed, Description = "Percentual fixo"},                                
                new AdvancementDiscountBoeMode() {ID = AdvancementDiscountBoeEnum.PortionUser, Description = "Campo de usuário da parcela"}
            };
        }

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("AdvancementDiscountBoe");
        }
    }
}
