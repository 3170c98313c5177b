// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        private object _dataSource;

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; OnPropertiesChanged(); }
        }

        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
    }
}
