// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Two panels with a splitter between them: side by side when Horizontal, else one over the other.
    /// </summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        private readonly Splitter _splitter = new Splitter();
        private bool _horizontal = true;
        private int _splitterPosition = 100;

        public SplitContainerControl()
        {
            Panel2.Dock = DockStyle.Fill;
            Controls.Add(Panel2);
            Controls.Add(_splitter);
            Controls.Add(Panel1);
            _splitter.SplitterMoved += (sender, e) => _splitterPosition = Horizontal ? Panel1.Width : Panel1.Height;
            Arrange();
        }

        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public SplitCollapsePanel CollapsePanel { get; set; }
        public SplitFixedPanel FixedPanel { get; set; } = SplitFixedPanel.Panel1;

        public bool Horizontal
        {
            get => _horizontal;
            set { _horizontal = value; Arrange(); }
        }

        public int SplitterPosition
        {
            get => _splitterPosition;
            set { _splitterPosition = value; Arrange(); }
        }

        public bool Collapsed
        {
            get => !Panel1.Visible;
            set { Panel1.Visible = !value; _splitter.Visible = !value; }
        }

        private void Arrange()
        {
            Panel1.Dock = _horizontal ? DockStyle.Left : DockStyle.Top;
            _splitter.Dock = Panel1.Dock;
            if (_horizontal) Panel1.Width = _splitterPosition;
            else Panel1.Height = _splitterPosition;
            LayoutEngine.Layout(this, new LayoutEventArgs(this, "Bounds"));
        }

        // the panels take their bounds at once when the size or splitter changes, also under a suspended layout
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutEngine.Layout(this, new LayoutEventArgs(this, "Bounds"));
        }

        public void BeginInit() { }

        public void EndInit() => Arrange();
    }
}
