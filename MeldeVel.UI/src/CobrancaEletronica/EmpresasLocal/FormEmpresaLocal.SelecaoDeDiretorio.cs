/*
 * Lets the user pick a folder for a button-edit field, opening the browser at the field's current
 * text and writing the chosen path back.
 */
using Nampula.UI;

using System;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal;

public partial class FormEmpresaLocal : Nampula.UI.Form
{
    #region Private Methods

    private void ShowBrowserDialog(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            // Senders of any other type return without opening a dialog.
            if (sender is not EditTextButton editTextButton) return;
            using FolderBrowserDialog dialog = new();
            dialog.SelectedPath = editTextButton.Text;
            // Cancelling the dialog leaves the field text unchanged.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                editTextButton.Text = dialog.SelectedPath;
            }
        }
        catch (Exception ex)
        {
            // Errors are shown on the status bar rather than thrown to the event caller.
            SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
        }
    }
    #endregion
}
