/*
 * Contract kinds as flags; Collection and Payment are separate bits and combine to 3.
 */
using System;
using TortaRia.Infra.Cobranca.Antigo.Common;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum ContractTypeEnum
    {
        None = 0,

        Collection = 1,

        Payment = 2,
    }
}
