// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;

namespace DevExpress.XtraTab
{
    public class TabPageEventArgs : EventArgs
    {
        public TabPageEventArgs(int pageIndex)
        {
            PageIndex = pageIndex;
        }

        public int PageIndex { get; }
    }
}
