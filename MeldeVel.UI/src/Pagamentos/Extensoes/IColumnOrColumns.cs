/*
 * Generic holder for a DevExpress GridView, its column collection, one current column and a TT
 * instance, all settable.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    public interface IColumnOrColumns<TT>
    {
        GridView GridView { get; set; }
        DevExpress.XtraGrid.Columns.GridColumnCollection GridColumns { get; set; }
        DevExpress.XtraGrid.Columns.GridColumn GridColumn { get; set; }
        TT Classe { get; set; }
    }
}
