// Stand-in for Nampula.DI (the add-on framework's data layer, not served): the arguments of a
// database adapter's create and update events.
using System;

namespace Nampula.DI
{
    public class DBEventArgs : EventArgs
    {
        public Version OldVersion { get; set; }
    }
}
