// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Picks a row of Properties.DataSource from a list; the value is the row's ValueMember.
    /// </summary>
    public class LookUpEdit : PopupBaseEdit
    {
        public LookUpEdit()
        {
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();

        public object GetSelectedDataRow() => Properties.GetDataSourceRowByKeyValue(EditValue);

        public int ItemIndex
        {
            get
            {
                var row = GetSelectedDataRow();
                return row == null ? -1 : new RowSource(Properties.DataSource).List.IndexOf(row);
            }
            set
            {
                var row = new RowSource(Properties.DataSource)[value];
                EditValue = row == null ? null : Properties.Key(row);
            }
        }

        protected override string FormatValue(object value) => Properties.GetDisplayText(value);

        protected override Control CreatePopupControl()
        {
            var rows = new RowSource(Properties.DataSource);
            if (rows.Count == 0) return null;
            var list = new ListBox { IntegralHeight = false, Width = Math.Max(Width, 150), Font = Font };
            // Only the DisplayMember text appears here, one line per row, whereas DevExpress shows
            // the lookup columns with headers in its popup.
            foreach (var row in rows.List)
                list.Items.Add(string.IsNullOrEmpty(Properties.DisplayMember) ? row : RowSource.GetValue(row, Properties.DisplayMember) ?? "");
            list.Height = Math.Min(rows.Count, Math.Max(Properties.DropDownRows, 1)) * (list.Font.Height + 2) + 6;
            list.SelectedIndex = ItemIndex;
            list.Click += (sender, e) =>
            {
                if (list.SelectedIndex >= 0) ItemIndex = list.SelectedIndex;
                ClosePopup();
            };
            return list;
        }
    }
}
