/*
 * Source of a bill's discount setting. Although marked Flags, PayTerm (3) equals Fixed|Partner.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum DiscountBoeModeEnum
    {
        None = 0,

        Fixed = 1,

        Partner = 2,

        PayTerm = 3,

        DocumentField = 4,

        InstallField = 5,

        WhenCreate = 6,
    }
}
