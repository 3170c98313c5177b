
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// The column definition being built: the view, its columns and the column added last, which the
    /// Como... and ...Edicao calls that follow apply to.
    /// </summary>
    public class ColumnOrColumns<TT> : IColumnOrColumns<TT>
    {
        public GridView GridView { get; set; }
        public GridColumnCollection GridColumns { get; set; }
        public GridColumn GridColumn { get; set; }
        public TT Classe { get; set; }
    }
}
