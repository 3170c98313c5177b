// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the client's main window: its menu tree as a menu bar, and its status bar.
using System.Windows.Forms;

namespace SAPbouiCOM
{
    public class ClientWindow : System.Windows.Forms.Form
    {
        private readonly Application _application;
        private readonly MenuStrip _menuStrip = new MenuStrip();
        private readonly StatusStrip _statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel _statusLabel = new ToolStripStatusLabel();

        internal ClientWindow(Application application)
        {
            _application = application;
            Text = "SAP Business One";
            Width = 1024;
            Height = 700;
            IsMdiContainer = true;
            _statusStrip.Items.Add(_statusLabel);
            Controls.Add(_statusStrip);
            Controls.Add(_menuStrip);
            MainMenuStrip = _menuStrip;
            _application.Changed += (sender, e) =>
            {
                if (InvokeRequired) BeginInvoke(new MethodInvoker(Redraw));
                else Redraw();
            };
            FormClosed += (sender, e) => _application.OnShutDown();
            Redraw();
        }

        private void Redraw()
        {
            // Only the text reaches this status bar, and it stays until the next message replaces
            // it; the SAP Business One client also marks errors apart from other messages and
            // clears a message after its BoMessageTime.
            _statusLabel.Text = _application.StatusBarText;
            _menuStrip.Items.Clear();
            foreach (var root in _application.Menus.Roots)
                _menuStrip.Items.Add(ToToolStrip(root));
        }

        private ToolStripItem ToToolStrip(MenuItem item)
        {
            if (item.Type == BoMenuType.mt_SEPERATOR) return new ToolStripSeparator();
            var entry = new ToolStripMenuItem(item.String) { Name = item.UID, Enabled = item.Enabled, Checked = item.Checked };
            foreach (var sub in item.SubMenus)
                entry.DropDownItems.Add(ToToolStrip(sub));
            if (item.Type == BoMenuType.mt_STRING)
                entry.Click += (sender, e) => _application.ActivateMenuItem(item.UID);
            return entry;
        }

        /// <summary>
        /// A message with up to three buttons; gives the number of the button pressed.
        /// </summary>
        internal static int ShowMessage(string text, int defaultButton, params string[] captions)
        {
            using (var dialog = new System.Windows.Forms.Form { Text = "SAP Business One", Width = 420, Height = 180, StartPosition = FormStartPosition.CenterScreen })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
                var result = 0;
                for (var i = captions.Length - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(captions[i])) continue;
                    var number = i + 1;
                    var button = new Button { Text = captions[i] };
                    button.Click += (sender, e) => { result = number; dialog.Close(); };
                    buttons.Controls.Add(button);
                    if (number == defaultButton) dialog.AcceptButton = button;
                }
                dialog.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
                dialog.Controls.Add(buttons);
                dialog.ShowDialog();
                return result;
            }
        }
    }
}
