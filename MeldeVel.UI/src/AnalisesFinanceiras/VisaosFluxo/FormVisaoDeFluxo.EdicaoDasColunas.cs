/*
 * Eleven handlers, one per column, each forward a DevExpress grid cell-value change to
 * AtualizaFormParaUpdate, so an edit in any of the eleven columns reaches one shared routine.
 * Their signature matches the CellValueChanged event, so each can be attached to a view's event.
 */
using Nampula.UI;
using DevExpress.XtraGrid.Views.Base;

namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo
{
    public partial class FormVisaoDeFluxo : Form
    {
        /// <summary>
        /// The sender and event arguments are ignored, so which column, row or value changed makes
        /// no difference to what runs.
        /// </summary>
        void Coluna1ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna2ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna3ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna4ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna5ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna6ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna7ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna8ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna9ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        void Coluna10ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
        /// <summary>
        /// The call repeats for every changed cell, so several edits run AtualizaFormParaUpdate
        /// several times.
        /// </summary>
        void Coluna11ObligationCellValueChanged(object s, CellValueChangedEventArgs e) => AtualizaFormParaUpdate();
    }
}
