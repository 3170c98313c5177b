// Stand-in for Nampula.Framework (the add-on framework's helpers, not served): value conversions.
using System;
using System.Globalization;

namespace Nampula.Framework
{
    public static class ConvertExtentions
    {
        /// <summary>
        /// Converts with the provider, the current culture when none is given (the screens' text, a date
        /// box's say, is in that culture); null and DBNull give the type's default, and an enum target
        /// takes the number. With the optional provider, MeldeVel.Infra.Tipos' To&lt;T&gt;(object) is the
        /// one chosen where both namespaces are imported.
        /// </summary>
        public static T To<T>(this object value, IFormatProvider provider = null)
        {
            if (value == null || value is DBNull) return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, Convert.ToInt64(value, provider ?? CultureInfo.CurrentCulture));
            return (T)Convert.ChangeType(value, type, provider ?? CultureInfo.CurrentCulture);
        }

        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
