// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// A pick list over a data source: the value is a row's ValueMember, the text its DisplayMember.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;

        public void PopulateColumns()
        {
            Columns.Clear();
            foreach (var field in new RowSource(DataSource).Fields())
                Columns.Add(new LookUpColumnInfo(field.Name, field.DisplayName));
        }

        /// <summary>
        /// The row whose value member equals the key, or null.
        /// </summary>
        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            var rows = new RowSource(DataSource);
            return rows.List.Cast<object>().FirstOrDefault(r => Equals(Key(r), keyValue) || Equals(Key(r)?.ToString(), keyValue?.ToString()));
        }

        public object GetDisplayValueByKeyValue(object keyValue)
        {
            var row = GetDataSourceRowByKeyValue(keyValue);
            return row == null ? null : string.IsNullOrEmpty(DisplayMember) ? row : RowSource.GetValue(row, DisplayMember);
        }

        public object Key(object row) => string.IsNullOrEmpty(ValueMember) ? row : RowSource.GetValue(row, ValueMember);

        public override string GetDisplayText(object editValue) =>
            GetDisplayValueByKeyValue(editValue)?.ToString() ?? (editValue == null ? NullText : base.GetDisplayText(editValue));
    }
}
