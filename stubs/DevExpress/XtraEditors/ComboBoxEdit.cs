// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor with a list of items to pick from; the value is the item picked.
    /// </summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        public ComboBoxEdit()
        {
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            Box.Click += (sender, e) =>
            {
                if (Properties.TextEditStyle != TextEditStyles.Standard) ShowPopup();
            };
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? EditValue : null;
            set => EditValue = value;
        }

        /// <summary>
        /// Both events fire on every edit-value change in this stub, including each keystroke of
        /// free text while the index stays -1, whereas DevExpress raises SelectedIndexChanged only
        /// when the index changes.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override string FormatValue(object value) => value?.ToString() ?? "";

        protected override object ParseText(string text)
        {
            foreach (var item in Properties.Items)
                if (item?.ToString() == text) return item;
            return text;
        }

        protected override Control CreatePopupControl()
        {
            if (Properties.Items.Count == 0) return null;
            var list = new ListBox { IntegralHeight = false, Width = Math.Max(Width, 120), FormattingEnabled = true, Font = Font };
            list.Format += (sender, e) => e.Value = FormatValue(e.ListItem);
            foreach (var item in Properties.Items) list.Items.Add(item ?? "");
            list.Height = Math.Min(Properties.Items.Count, Math.Max(Properties.DropDownRows, 1)) * (list.Font.Height + 2) + 6;
            list.SelectedIndex = SelectedIndex;
            list.Click += (sender, e) =>
            {
                if (list.SelectedIndex >= 0) SelectedIndex = list.SelectedIndex;
                ClosePopup();
            };
            return list;
        }
    }
}
