/*
 * Advancement discount options as flags; the two members are separate bits.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum AdvancementDiscountBoeEnum
    {
        None = 0,

        PercentualFixed = 1,

        PortionUser = 2,
    }
}
