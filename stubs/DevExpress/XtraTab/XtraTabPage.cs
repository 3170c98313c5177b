// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// A page of an XtraTabControl; a hidden page leaves the tab strip and comes back in its place.
    /// </summary>
    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;

        public XtraTabPage()
        {
            UseVisualStyleBackColor = true;
        }

        public XtraTabPage(string text)
            : this()
        {
            Text = text;
        }

        public PageAppearance Appearance { get; } = new PageAppearance();
        public int TabPageWidth { get; set; }
        internal XtraTabControl Owner { get; set; }

        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                if (_pageVisible == value) return;
                _pageVisible = value;
                Owner?.ShowPages();
            }
        }

        public bool PageEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }
    }
}
