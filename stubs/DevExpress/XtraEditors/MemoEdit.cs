// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Box.Multiline = true;
            Box.AcceptsReturn = true;
            Box.ScrollBars = ScrollBars.Vertical;
            Height = 60;
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();

        /// <summary>
        /// Only stored here; it has no effect on drawing.
        /// </summary>
        public bool UseOptimizedRendering { get; set; }

        public string[] Lines
        {
            get => Box.Lines;
            set => Box.Lines = value;
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Box.WordWrap = Properties.WordWrap;
            Box.ScrollBars = Properties.ScrollBars;
        }
    }
}
