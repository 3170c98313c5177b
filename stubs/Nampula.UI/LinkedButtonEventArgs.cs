// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Collections.Generic;

namespace Nampula.UI
{
    /// <summary>
    /// Which SAP object a linked button opens, and its key values.
    /// </summary>
    public class LinkedButtonEventArgs : EventArgs
    {
        public BoLinkedObject LinkedObjectType { get; set; }
        public List<object> Values { get; set; } = new List<object>();
    }
}
