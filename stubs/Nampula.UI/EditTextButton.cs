// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A text field with buttons, as EditText.
    /// </summary>
    public class EditTextButton : ButtonEdit
    {
        private BoDataType _dataType;
        private int _decimalPlaces = 2;

        public string DataSourceInformation { get; set; }

        public BoDataType DataType
        {
            get => _dataType;
            set { _dataType = value; ShowEditValue(); }
        }

        public int DecimalPlaces
        {
            get => _decimalPlaces;
            set { _decimalPlaces = value; ShowEditValue(); }
        }

        public bool ReadOnly
        {
            get => Properties.ReadOnly;
            set => Properties.ReadOnly = value;
        }

        protected override object ParseText(string text) => NampulaText.Parse(this, _dataType, text) ?? base.ParseText(text);

        protected override string FormatValue(object value) => NampulaText.Format(Box.Focused, _dataType, _decimalPlaces, value) ?? base.FormatValue(value);
    }
}
