// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// A TabControl whose pages stay in TabPages while hidden; only the visible ones are on the strip.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        /// <summary>
        /// Keeps every page in its own collection but puts only the visible ones on the base
        /// TabControl's strip. The collection calls ShowPages after each change, which rebuilds
        /// that strip and restores the selected page if it is still visible.
        /// </summary>
        private XtraTabPage _previous;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        public PageAppearance AppearancePage { get; } = new PageAppearance();
        public int TabPageWidth { get; set; }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public int SelectedTabPageIndex
        {
            get => SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage);
            set => SelectedTabPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null;
        }

        internal void ShowPages()
        {
            var selected = SelectedTab;
            var visible = TabPages.Where(p => p.PageVisible).ToList();
            if (base.TabPages.Cast<TabPage>().SequenceEqual(visible)) return;
            SuspendLayout();
            base.TabPages.Clear();
            foreach (var page in visible) base.TabPages.Add(page);
            if (selected != null && visible.Contains(selected)) SelectedTab = selected;
            ResumeLayout();
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var page = SelectedTabPage;
            if (page == _previous) return;
            var args = new TabPageChangedEventArgs(_previous, page);
            _previous = page;
            SelectedPageChanged?.Invoke(this, args);
        }

        /// <summary>
        /// BeginInit and EndInit do nothing here, unlike DevExpress, which defers layout until
        /// EndInit.
        /// </summary>
        public void BeginInit() { }

        public void EndInit() { }
    }
}
