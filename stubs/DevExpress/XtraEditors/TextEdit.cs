// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor on a TextBox. With a numeric mask its value is a decimal; otherwise the text.
    /// Out of focus it shows the display format, in focus the edit format.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private bool _showing;

        public TextEdit()
        {
            Box = new TextBox { Dock = DockStyle.Fill };
            Controls.Add(Box);
            Forward(Box);
            Box.TextChanged += (sender, e) =>
            {
                if (_showing) return;
                ChangeEditValue(ParseText(Box.Text));
                OnTextChanged(e);
            };
            Box.Enter += (sender, e) => ShowEditValue();
            Box.Leave += (sender, e) => ShowEditValue();
            Size = new Size(100, Box.PreferredHeight);
        }

        protected TextBox Box { get; }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();

        public override string Text
        {
            get => Box == null ? base.Text : Box.Text;
            set => EditValue = value;
        }

        public int SelectionStart
        {
            get => Box.SelectionStart;
            set => Box.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => Box.SelectionLength;
            set => Box.SelectionLength = value;
        }

        public string SelectedText
        {
            get => Box.SelectedText;
            set => Box.SelectedText = value;
        }

        public void SelectAll() => Box.SelectAll();

        public void DeselectAll() => Box.DeselectAll();

        public new bool Focus() => Box.Focus();

        /// <summary>
        /// Masks are not enforced while typing here; any character is accepted, and numeric text
        /// that fails to parse leaves EditValue as it was, whereas DevExpress rejects invalid
        /// keystrokes.
        /// </summary>
        protected virtual object ParseText(string text)
        {
            if (!Properties.IsNumericMask) return text;
            if (string.IsNullOrWhiteSpace(text)) return null;
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var number) ? (object)number : EditValue;
        }

        protected virtual string FormatValue(object value)
        {
            if (value == null || value is DBNull) return "";
            if (Box.Focused && !Properties.EditFormat.IsEmpty) return Properties.EditFormat.GetDisplayText(value);
            if (Box.Focused && Properties.IsNumericMask) return Convert.ToString(value, CultureInfo.CurrentCulture);
            return Properties.GetDisplayText(value);
        }

        protected override void ShowEditValue()
        {
            var text = FormatValue(EditValue);
            if (Box.Text == text) return;
            _showing = true;
            try
            {
                Box.Text = text;
            }
            finally
            {
                _showing = false;
            }
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnPropertiesChanged()
        {
            Box.ReadOnly = Properties.ReadOnly;
            // A MaxLength of 0 caps input at 32767 characters here, whereas DevExpress treats 0 as
            // no limit.
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            Box.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            Box.PasswordChar = Properties.PasswordChar;
            Box.CharacterCasing = Properties.CharacterCasing;
            if (Properties.Appearance.Font != null) Box.Font = Properties.Appearance.Font;
            switch (Properties.Appearance.TextOptions.HAlignment)
            {
                case Utils.HorzAlignment.Far: Box.TextAlign = HorizontalAlignment.Right; break;
                case Utils.HorzAlignment.Center: Box.TextAlign = HorizontalAlignment.Center; break;
                default: Box.TextAlign = HorizontalAlignment.Left; break;
            }
        }
    }
}
