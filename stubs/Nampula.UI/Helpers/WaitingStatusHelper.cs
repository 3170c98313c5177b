// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Windows.Forms;

namespace Nampula.UI.Helpers
{
    /// <summary>
    /// Runs work with a wait cursor and a message on the status bar, and clears both afterwards.
    /// </summary>
    public static class WaitingStatusHelper
    {
        public static void WaintigFor(Action action, string message = "Aguarde...")
        {
            var cursor = Cursor.Current;
            Application.GetInstance().SetTextOnStatusBar(message, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                action();
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
    }
}
