// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.ComponentModel;
using System.Data;

namespace Nampula.UI
{
    /// <summary>
    /// The choose-from-list's event: Cancel stops the search before it runs; Record is the row
    /// chosen, after it.
    /// </summary>
    public class ChooseFromListEventArgs : CancelEventArgs
    {
        public DataRow Record { get; set; }
    }
}
