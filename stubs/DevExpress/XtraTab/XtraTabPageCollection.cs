// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Sets each page's Owner when it is added and clears it when removed, then has the owner
    /// rebuild its visible strip.
    /// </summary>
    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        private readonly XtraTabControl _owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            _owner = owner;
        }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (var page in pages) Add(page);
        }

        public XtraTabPage Add(string text)
        {
            var page = new XtraTabPage(text);
            Add(page);
            return page;
        }

        protected override void InsertItem(int index, XtraTabPage item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.ShowPages();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.ShowPages();
        }

        protected override void ClearItems()
        {
            foreach (var page in this) page.Owner = null;
            base.ClearItems();
            _owner.ShowPages();
        }
    }
}
