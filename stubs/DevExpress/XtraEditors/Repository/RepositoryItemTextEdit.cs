// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private char _passwordChar;
        private bool _useSystemPasswordChar;

        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public bool ValidateOnEnterKey { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public string NullValuePrompt { get; set; } = "";

        public int MaxLength
        {
            get => _maxLength;
            set { _maxLength = value; OnPropertiesChanged(); }
        }

        public char PasswordChar
        {
            get => _passwordChar;
            set { _passwordChar = value; OnPropertiesChanged(); }
        }

        public bool UseSystemPasswordChar
        {
            get => _useSystemPasswordChar;
            set { _useSystemPasswordChar = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// A numeric mask, given either way, makes the edit value a decimal.
        /// </summary>
        public bool IsNumericMask =>
            Mask.MaskType == MaskType.Numeric ||
            Equals(MaskSettings.Get("MaskManagerType"), typeof(DevExpress.Data.Mask.NumericMaskManager));

        /// <summary>
        /// The .NET format of a numeric mask ("n2", "f0"), or null.
        /// </summary>
        public string NumericFormat => !IsNumericMask ? null
            : Mask.MaskType == MaskType.Numeric ? Mask.EditMask : MaskSettings.MaskExpression;

        public override string GetDisplayText(object editValue)
        {
            if (DisplayFormat.IsEmpty && NumericFormat is string format && editValue is System.IFormattable number)
                return number.ToString(format, null);
            return base.GetDisplayText(editValue);
        }
    }
}
