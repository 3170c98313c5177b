// Stand-in for Sap.Data.Hana.HanaBulkCopyOptions, the options linq2db hands to HanaBulkCopy.
using System;

namespace Sap.Data.Hana
{
    [Flags]
    public enum HanaBulkCopyOptions
    {
        Default = 0,
        KeepIdentity = 1,
        TableLock = 2,
        UseInternalTransaction = 4
    }
}
