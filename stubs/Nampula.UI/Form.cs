// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A screen of the add-on, shown over the SAP client; it keeps a mode (add, update, ok, ...) as
    /// the client's forms do, and shows messages as the client would.
    /// </summary>
    public class Form : XtraForm
    {
        private BoFormMode _formMode = BoFormMode.fm_FIND_MODE;

        public Form()
        {
            StartPosition = FormStartPosition.CenterScreen;
        }

        public event EventHandler FormModeChanged;

        public BoFormMode FormMode
        {
            get => _formMode;
            set
            {
                if (_formMode == value) return;
                _formMode = value;
                FormModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the mode and the confirming button's caption, as in the client: Adicionar, Atualizar or OK.
        /// </summary>
        public void UpdateFormMode(System.Windows.Forms.Control okButton, BoFormMode formMode)
        {
            FormMode = formMode;
            if (okButton == null) return;
            switch (formMode)
            {
                case BoFormMode.fm_ADD_MODE: okButton.Text = "Adicionar"; break;
                case BoFormMode.fm_UPDATE_MODE:
                case BoFormMode.fm_EDIT_MODE: okButton.Text = "Atualizar"; break;
                case BoFormMode.fm_FIND_MODE: okButton.Text = "Procurar"; break;
                default: okButton.Text = "OK"; break;
            }
        }

        /// <summary>
        /// Shows the error's message; with gravarLog the whole error is also written to the trace.
        /// </summary>
        public void ShowMessageError(Exception exception, bool gravarLog = true)
        {
            if (gravarLog) Trace.TraceError(exception.ToString());
            System.Windows.Forms.MessageBox.Show(this, exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowMessageErrorInStatusBar(Exception exception) =>
            SetTextOnStatusBar(exception.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);

        public void ShowSucessfullMessage(string message = "Operação realizada com sucesso.") =>
            System.Windows.Forms.MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

        public bool ConfirmQuertion(string question) =>
            System.Windows.Forms.MessageBox.Show(this, question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        public DialogResult MessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            System.Windows.Forms.MessageBox.Show(this, text, Text, buttons, icon);

        public void SetTextOnStatusBar(string text, BoMessageTime time = BoMessageTime.bmt_Short,
            BoStatusBarMessageType type = BoStatusBarMessageType.smt_Error) =>
            Application.GetInstance().SetTextOnStatusBar(text, time, type);

        /// <summary>
        /// Closes the screen as confirmed (DialogResult OK), as the client's OK button does in the
        /// view and ok modes.
        /// </summary>
        public void ConfirmAndClose()
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
