// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Linq;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// A combo of (description, value) items: the value is kept, the description shown.
    /// </summary>
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public override string GetDisplayText(object editValue)
        {
            var item = Items.OfType<ImageComboBoxItem>().FirstOrDefault(i => Equals(i.Value, editValue));
            return item != null ? item.Description : base.GetDisplayText(editValue);
        }
    }
}
