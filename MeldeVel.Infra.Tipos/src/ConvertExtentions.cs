namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;

    /// <summary>
    /// Conversions between the values read from files, screens and the database.
    /// </summary>
    public static class ConvertExtentions
    {
        /// <summary>
        /// Null, DBNull and blank text give default(T); enums convert from their name or number,
        /// nullable targets from their underlying type, and the rest through Convert.ChangeType.
        /// </summary>
        public static T To<T>(this object value) => (T)(To(value, typeof(T)) ?? default(T));

        /// <summary>
        /// The same conversion to a type known only at run time (a property's type, say).
        /// </summary>
        public static object To(this object value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;

            if (value == null || value == DBNull.Value || (value is string texto && string.IsNullOrWhiteSpace(texto) && type != typeof(string)))
                return type.IsValueType ? Activator.CreateInstance(type) : null;

            var tipo = Nullable.GetUnderlyingType(type) ?? type;

            if (tipo.IsEnum)
                return value is string nome ? Enum.Parse(tipo, nome.Trim(), true) : Enum.ToObject(tipo, value);

            if (tipo == typeof(string))
                return value.ToString();

            if (value is string numero && tipo != typeof(char) && tipo != typeof(DateTime))
                value = numero.Trim();

            return Convert.ChangeType(value, tipo);
        }

        public static string Fmt(this string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Replaces every one of the given characters, removing them when no replacement is given.
        /// </summary>
        public static string RemoveCharacter(this string value, string characters, string replacement = "") =>
            value.SubstituaCaracteres(characters, replacement);
    }
}
