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
        public static T To<T>(this object value)
        {
            if (value is T valor)
                return valor;

            if (value == null || value == DBNull.Value || (value is string texto && string.IsNullOrWhiteSpace(texto) && typeof(T) != typeof(string)))
                return default(T);

            var tipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            if (tipo.IsEnum)
                return (T)(value is string nome ? Enum.Parse(tipo, nome.Trim(), true) : Enum.ToObject(tipo, value));

            if (tipo == typeof(string))
                return (T)(object)value.ToString();

            if (value is string numero && tipo != typeof(char) && tipo != typeof(DateTime))
                value = numero.Trim();

            return (T)Convert.ChangeType(value, tipo);
        }

        public static string Fmt(this string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Replaces every one of the given characters, removing them when no replacement is given.
        /// </summary>
        public static string RemoveCharacter(this string value, string characters, string replacement = "") =>
            value.SubstituaCaracteres(characters, replacement);
    }
}
