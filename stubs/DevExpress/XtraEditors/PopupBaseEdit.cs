// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// An editor whose drop-down button opens a list (or calendar) under it.
    /// </summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown _dropDown;

        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();

        public event EventHandler Popup;
        public event EventHandler Closed;

        public bool IsPopupOpen => _dropDown != null && _dropDown.Visible;

        /// <summary>
        /// The control shown in the drop-down, or null when there is nothing to show.
        /// </summary>
        protected virtual Control CreatePopupControl() => null;

        public void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled) return;
            var content = CreatePopupControl();
            if (content == null) return;
            ClosePopup();
            _dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            _dropDown.Items.Add(new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size });
            _dropDown.Closed += (sender, e) => Closed?.Invoke(this, EventArgs.Empty);
            _dropDown.Show(this, 0, Height);
            Popup?.Invoke(this, EventArgs.Empty);
        }

        public void ClosePopup()
        {
            _dropDown?.Close();
            _dropDown = null;
        }

        public override void PerformClick(EditorButton button)
        {
            base.PerformClick(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown)
                ShowPopup();
        }
    }
}
