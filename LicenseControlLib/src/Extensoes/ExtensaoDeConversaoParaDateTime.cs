/*
 * Converts a database value to DateTime. Null and DBNull give DateTime.MinValue, and a TimeSpan is
 * added to today's date, so 08:30 gives today at 08:30. Anything else goes through
 * Convert.ToDateTime, which can throw on text it cannot parse.
 */
using System;

namespace LicenseControlLib.Extensoes
{
    public static class ExtensaoDeConversaoParaDateTime
    {
        public static DateTime ConvertToDateTime(this object value)
        {
            if (value == null || value == DBNull.Value)
                return DateTime.MinValue;

            if (value is DateTime dt)
                return dt;

            if (value is TimeSpan ts)                 // HANA devolve TIME como TimeSpan
                return DateTime.Today.Add(ts);

            return Convert.ToDateTime(value);         // fallback
        }
    }
}
