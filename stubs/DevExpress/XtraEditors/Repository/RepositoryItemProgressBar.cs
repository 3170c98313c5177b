// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int _maximum = 100;
        private int _minimum;

        public int Maximum
        {
            get => _maximum;
            set { _maximum = value; OnPropertiesChanged(); }
        }

        public int Minimum
        {
            get => _minimum;
            set { _minimum = value; OnPropertiesChanged(); }
        }

        public int Step { get; set; } = 10;
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
    }
}
