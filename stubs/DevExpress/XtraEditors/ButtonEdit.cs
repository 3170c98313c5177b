// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor with buttons at its right; a click on one raises ButtonClick.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel _buttonPanel = new FlowLayoutPanel
        {
            Dock = DockStyle.Right,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            WrapContents = false,
            Margin = Padding.Empty,
            Padding = Padding.Empty
        };

        public ButtonEdit()
        {
            Controls.Add(_buttonPanel);
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        /// <summary>
        /// What a click on the button does: raises the events, and for a drop-down button opens the list.
        /// </summary>
        public virtual void PerformClick(EditorButton button)
        {
            var args = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, args);
            ButtonClick?.Invoke(this, args);
            Properties.RaiseButtonClick(this, args);
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Box.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            _buttonPanel.Controls.Clear();
            // Every visible button goes into the right-hand panel and its ToolTip is never shown,
            // whereas DevExpress places IsLeft buttons at the left edge and shows tooltips.
            foreach (var editorButton in Properties.Buttons.Where(b => b.Visible))
            {
                var button = new Label
                {
                    Text = editorButton.Image == null ? editorButton.DisplayText : "",
                    Image = editorButton.Image,
                    Enabled = editorButton.Enabled,
                    Width = editorButton.Width > 0 ? editorButton.Width : 24,
                    Height = Box.PreferredHeight,
                    Margin = Padding.Empty,
                    BorderStyle = BorderStyle.FixedSingle,
                    BackColor = System.Drawing.SystemColors.Control,
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Cursor = Cursors.Hand,
                    Tag = editorButton
                };
                // Both events fire only once a label click completes in this stub, whereas
                // DevExpress raises ButtonPressed as soon as the mouse button goes down.
                button.Click += (sender, e) => PerformClick(editorButton);
                _buttonPanel.Controls.Add(button);
            }
        }
    }
}
