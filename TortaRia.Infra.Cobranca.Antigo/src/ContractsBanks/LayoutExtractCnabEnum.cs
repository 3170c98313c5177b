/*
 * CNAB extract layouts. BBCSV (3) equals Cnab240|DEB668 as flags.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum LayoutExtractCnabEnum
    {
        None = 0,

        Cnab240 = 1,

        DEB668 = 2,

        BBCSV = 3
    }
}
