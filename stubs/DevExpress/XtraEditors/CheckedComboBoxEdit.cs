// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A list of check boxes under a text field; the value is the checked values joined by the
    /// separator.
    /// </summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        public CheckedComboBoxEdit()
        {
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();

        /// <summary>
        /// Takes the value from the items checked.
        /// </summary>
        public void RefreshEditValue()
        {
            var separator = Properties.SeparatorChar + " ";
            EditValue = string.Join(separator, Properties.Items.GetCheckedValues());
        }

        /// <summary>
        /// Checks the items whose values are in the value.
        /// </summary>
        protected override void ShowEditValue()
        {
            var values = (EditValue?.ToString() ?? "").Split(Properties.SeparatorChar).Select(v => v.Trim()).ToList();
            foreach (var item in Properties.Items)
                item.CheckState = values.Contains(Convert.ToString(item.Value)) ? CheckState.Checked : CheckState.Unchecked;
            base.ShowEditValue();
        }

        protected override string FormatValue(object value) =>
            string.Join(Properties.SeparatorChar + " ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString()));

        protected override Control CreatePopupControl()
        {
            if (Properties.Items.Count == 0) return null;
            var list = new CheckedListBox { CheckOnClick = true, Width = Math.Max(Width, 150), IntegralHeight = false, Font = Font };
            foreach (var item in Properties.Items)
                list.Items.Add(item, item.CheckState == CheckState.Checked);
            list.Height = Math.Min(Properties.Items.Count, 10) * (list.Font.Height + 4) + 6;
            list.ItemCheck += (sender, e) =>
            {
                Properties.Items[e.Index].CheckState = e.NewValue;
                BeginInvoke(new MethodInvoker(RefreshEditValue));
            };
            return list;
        }
    }
}
