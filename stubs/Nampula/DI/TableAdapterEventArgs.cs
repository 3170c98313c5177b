// Stand-in for Nampula.DI (the add-on framework's data layer, not served): the arguments of a
// record's before/after events.
using System;

namespace Nampula.DI
{
    public class TableAdapterEventArgs : EventArgs
    {
    }
}
