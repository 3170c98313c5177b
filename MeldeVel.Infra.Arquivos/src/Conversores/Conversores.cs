/*
 * FileHelpers field converters that turn fixed-width text into bool, decimal, date and int values;
 * the decimal converters read the text as an integer with implied decimal places. Reading parses
 * with the current culture, while writing, where defined, uses the invariant culture. Some
 * converters accept the literal NULL as zero, false or null, and the others throw on it.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Conversores
{
    public class BoleanoConverter : ConverterBase
    {
        public override object StringToField(string @from)
        {
            // Only 0, 1 and NULL convert cleanly; text such as 10 becomes truefalse, and
            // Convert.ToBoolean throws FormatException.
            return Convert.ToBoolean(@from.Replace("NULL", "false").Replace("0", "false").Replace("1", "true"));
        }
    }

    public class ConversorDecimalSemArredondar : ConverterBase
    {
        public const int MDecimals = 2;

        private readonly decimal _divisor = (decimal)Math.Pow(10, 2);

        public override object StringToField(string from)
        {
            return Convert.ToDecimal(decimal.Parse(from.Replace("NULL", "0")) / _divisor);
        }

        public override string FieldToString(object fieldValue)
        {
            // Truncates instead of rounding: 1.239 becomes 123.9 and is written as 123, and a
            // negative value truncates toward zero.
            var x = decimal.Truncate(Convert.ToDecimal(fieldValue) * _divisor).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return x;
        }
    }

    public class DataConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            // NULL in any letter case and with surrounding spaces yields null, so the target field
            // must accept null.
            if (from.Trim().ToUpper().Equals("NULL"))
                return null;

            DateTime data = Convert.ToDateTime(from);

            return data;
        }
    }

    public class FiveDecimalsConverter : ConverterBase
    {
        public const int MDecimals = 5;

        readonly decimal _divisor = (decimal)Math.Pow(10, 5);

        public override object StringToField(string from)
        {
            return Convert.ToDecimal(decimal.Parse(from) / _divisor);
        }

        public override string FieldToString(object fieldValue)
        {
            // Convert.ToInt32 rounds and limits the range: anything above 21474.83647 throws
            // OverflowException. When reading, NULL is not accepted.
            return Convert.ToInt32(Convert.ToDecimal(fieldValue) * _divisor).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class FourDecimalConverter : ConverterBase
    {
        public const int MDecimals = 4;

        readonly decimal _divisor = (decimal)Math.Pow(10, 4);

        public override object StringToField(string from)
        {
            return Convert.ToDecimal(decimal.Parse(from) / _divisor);
        }

        public override string FieldToString(object fieldValue)
        {
            // Above 214748.3647 the scaled value leaves int range and throws OverflowException.
            return Convert.ToInt32(Convert.ToDecimal(fieldValue) * _divisor).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class InteiroConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return Convert.ToInt32(@from.Replace("NULL","0"));
        }
    }

    public class SevenDecimalConverter : ConverterBase
    {
        public const int MDecimals = 7;

        readonly decimal _divisor = (decimal)Math.Pow(10, 7);

        public override object StringToField(string from)
        {
            return Convert.ToDecimal(decimal.Parse(from) / _divisor);
        }

        public override string FieldToString(object fieldValue)
        {
            // With seven places the int range ends at 214.7483647, so larger values throw
            // OverflowException.
            return Convert.ToInt32(Convert.ToDecimal(fieldValue) * _divisor).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class TwoDecimalsConverter : ConverterBase
    {
        public const int MDecimals = 2;

        readonly decimal _divisor = (decimal)Math.Pow(10, 2);

        public override object StringToField(string from)
        {
            return Convert.ToDecimal(decimal.Parse(from.Replace("NULL","0")) / _divisor);
        }

        public override string FieldToString(object fieldValue)
        {
            // Rounds to the nearest integer, with ties going to the even one: 1.235 becomes 123.5
            // and is written as 124, while 1.225 becomes 122.5 and is written as 122.
            var x = Convert.ToInt64(Convert.ToDecimal(fieldValue) * _divisor).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return x;
        }
    }
}
