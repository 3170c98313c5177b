// Stand-in for Nampula.Framework (the add-on framework's helpers, not served): value conversions.
using System;
using System.Globalization;

namespace Nampula.Framework
{
    public static class ConvertExtentions
    {
        /// <summary>
        /// Converts with the invariant culture; null and DBNull give the type's default, and an enum
        /// target takes the number.
        /// </summary>
        public static T To<T>(this object value)
        {
            if (value == null || value is DBNull) return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static string Fmt(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
