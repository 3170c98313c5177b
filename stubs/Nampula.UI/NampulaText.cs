// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Globalization;
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// Reads and writes the text of a numeric field.
    /// </summary>
    internal static class NampulaText
    {
        /// <summary>
        /// The number typed, null for an empty field, or the editor's value for text that is no number.
        /// Gives null for a text field, so the editor keeps the text.
        /// </summary>
        public static object Parse(BaseEdit edit, BoDataType dataType, string text)
        {
            if (dataType == BoDataType.Texto) return null;
            if (string.IsNullOrWhiteSpace(text)) return DBNull.Value;
            if (!decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var number)) return edit.EditValue ?? DBNull.Value;
            return dataType == BoDataType.Inteiro ? (object)(int)number : number;
        }

        /// <summary>
        /// The number with its decimal places (a text that is no number as it is), or null for a text field.
        /// </summary>
        public static string Format(bool focused, BoDataType dataType, int decimalPlaces, object value)
        {
            if (dataType == BoDataType.Texto) return null;
            if (value == null || value is DBNull) return "";
            if (value is string texto)
            {
                if (!decimal.TryParse(texto, NumberStyles.Any, CultureInfo.CurrentCulture, out var lido)) return texto;
                value = lido;
            }
            if (!(value is IConvertible)) return value.ToString();
            var number = Convert.ToDecimal(value, CultureInfo.CurrentCulture);
            if (dataType == BoDataType.Inteiro) return number.ToString("0", CultureInfo.CurrentCulture);
            return number.ToString((focused ? "F" : "N") + decimalPlaces, CultureInfo.CurrentCulture);
        }
    }
}
