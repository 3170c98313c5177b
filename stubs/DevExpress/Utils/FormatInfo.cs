// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;

namespace DevExpress.Utils
{
    /// <summary>
    /// How a value is turned into text: a .NET format string applied to numbers and dates.
    /// </summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }

        public bool IsEmpty => FormatType == FormatType.None || string.IsNullOrEmpty(FormatString);

        public virtual string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (!IsEmpty && value is IFormattable formattable)
                return formattable.ToString(FormatString, Format);
            return value.ToString();
        }
    }
}
