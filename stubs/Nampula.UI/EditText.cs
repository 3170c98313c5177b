// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Globalization;
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A text field; as a whole number or decimal field its value is numeric and shown with its
    /// decimal places.
    /// </summary>
    public class EditText : TextEdit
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
