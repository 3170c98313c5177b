namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.Globalization;
    using FileHelpers;

    /// <summary>
    /// Implied 4 decimals in a digits-only field: a blank field reads as zero, and writing gives
    /// the scaled value as an integer.
    /// </summary>
    public class Convert4Decimal : ConverterBase
    {
        private readonly decimal _divisor = (decimal)Math.Pow(10, 4);

        public override object StringToField(string from)
        {
            return string.IsNullOrWhiteSpace(from) ? decimal.Zero : decimal.Parse(from.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture) / _divisor;
        }

        public override string FieldToString(object fieldValue)
        {
            return Convert.ToInt64(Convert.ToDecimal(fieldValue) * _divisor).ToString(CultureInfo.InvariantCulture);
        }
    }
}
