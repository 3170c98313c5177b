// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nampula.UI.Helpers
{
    /// <summary>
    /// Shows an error: its message, and the whole error (type, stack, inner errors) below it.
    /// </summary>
    public class MessageExceptionForm : System.Windows.Forms.Form
    {
        public MessageExceptionForm(Exception exception)
        {
            Text = "Erro";
            Size = new Size(560, 360);
            StartPosition = FormStartPosition.CenterScreen;
            var message = new System.Windows.Forms.Label { Text = exception.Message, Dock = DockStyle.Top, Height = 60, Padding = new Padding(8) };
            var details = new TextBox { Text = exception.ToString(), Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
            var ok = new System.Windows.Forms.Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public static void Show(Exception exception, Form owner = null)
        {
            using (var form = new MessageExceptionForm(exception))
                form.ShowDialog(owner);
        }
    }
}
