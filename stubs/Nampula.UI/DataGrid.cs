// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraGrid;

namespace Nampula.UI
{
    public class DataGrid : GridControl
    {
        /// <summary>
        /// Set by the forms whose grid layout is not kept between sessions.
        /// </summary>
        public bool DontSavePosition { get; set; }
    }
}
