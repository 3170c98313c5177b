// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A check box; its value is Properties.ValueChecked or ValueUnchecked.
    /// </summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _box = new CheckBox { Dock = DockStyle.Fill };
        private bool _showing;

        public CheckEdit()
        {
            Controls.Add(_box);
            Forward(_box);
            _box.CheckedChanged += (sender, e) =>
            {
                if (_showing) return;
                EditValue = _box.Checked ? Properties.ValueChecked : Properties.ValueUnchecked;
            };
            Height = 20;
        }

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public bool Checked
        {
            get => Equals(EditValue, Properties.ValueChecked);
            set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked;
        }

        /// <summary>
        /// Indeterminate is never reported here, and setting it unchecks the box, whereas
        /// DevExpress maps ValueGrayed to Indeterminate when AllowGrayed is on.
        /// </summary>
        public CheckState CheckState
        {
            get => Checked ? CheckState.Checked : CheckState.Unchecked;
            set => Checked = value == CheckState.Checked;
        }

        public override string Text
        {
            get => Properties.Caption;
            set { Properties.Caption = value; _box.Text = value; }
        }

        protected override void ShowEditValue()
        {
            _showing = true;
            _box.Checked = Checked;
            _showing = false;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPropertiesChanged()
        {
            _box.Text = Properties.Caption;
            _box.Enabled = !Properties.ReadOnly;
        }
    }
}
