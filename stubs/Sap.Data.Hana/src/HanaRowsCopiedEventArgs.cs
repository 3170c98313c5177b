// Stand-in for Sap.Data.Hana.HanaRowsCopiedEventArgs: the rows copied so far; Abort stops the copy.
using System;

namespace Sap.Data.Hana
{
    public sealed class HanaRowsCopiedEventArgs : EventArgs
    {
        public HanaRowsCopiedEventArgs(long rowsCopied)
        {
            RowsCopied = rowsCopied;
        }

        public long RowsCopied { get; }

        public bool Abort { get; set; }
    }
}
