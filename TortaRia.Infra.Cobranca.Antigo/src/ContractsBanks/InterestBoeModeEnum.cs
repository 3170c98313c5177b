/*
 * Source of a bill's interest setting. Although marked Flags, PayTerm (3) equals Contract|Partner
 * bitwise.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum InterestBoeModeEnum
    {
        None = 0,

        Contract = 1,

        Partner = 2,

        PayTerm = 3,

        DocumentField = 4,

        InstallField = 5,

        WhenCreate = 6,
    }
}
