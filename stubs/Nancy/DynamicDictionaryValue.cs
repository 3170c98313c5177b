// Stand-in for Nancy (a small module host on HttpListener): one named value, converted to the type it is read as.
using System;
using System.Globalization;

namespace Nancy
{
    public class DynamicDictionaryValue
    {
        public DynamicDictionaryValue(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public bool HasValue => Value != null;

        /// <summary>The text of the value; empty when there is none.</summary>
        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture) ?? string.Empty;

        private T Converter<T>()
        {
            if (!HasValue || (Value is string texto && string.IsNullOrWhiteSpace(texto)))
                return default;
            return (T)Convert.ChangeType(Value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static implicit operator string(DynamicDictionaryValue valor) => valor.HasValue ? valor.ToString() : null;

        public static implicit operator int(DynamicDictionaryValue valor) => valor.Converter<int>();

        public static implicit operator long(DynamicDictionaryValue valor) => valor.Converter<long>();

        public static implicit operator decimal(DynamicDictionaryValue valor) => valor.Converter<decimal>();

        /// <summary>"S" (sim) and "true" read as true, in any case.</summary>
        public static implicit operator bool(DynamicDictionaryValue valor)
        {
            var texto = valor.ToString().Trim();
            return texto.Equals("S", StringComparison.OrdinalIgnoreCase) || texto.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
