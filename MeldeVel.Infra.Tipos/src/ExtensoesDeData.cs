namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;

    /// <summary>
    /// Unix time: seconds or milliseconds since 1970-01-01 counted in the given zone (Utc or
    /// Local).
    /// </summary>
    public static class ExtensoesDeData
    {
        private static DateTime Epoca(DateTimeKind zona) => new DateTime(1970, 1, 1, 0, 0, 0, zona);

        private static DateTime NaZona(DateTime data, DateTimeKind zona) =>
            zona == DateTimeKind.Utc ? data.ToUniversalTime() : zona == DateTimeKind.Local ? data.ToLocalTime() : data;

        public static long ConverteDataEmSegundosUtcZona(this DateTime data, DateTimeKind zona) =>
            (long)(NaZona(data, zona) - Epoca(zona)).TotalSeconds;

        public static long ConverteDataEmMilesegundosUtcZona(this DateTime data, DateTimeKind zona) =>
            (long)(NaZona(data, zona) - Epoca(zona)).TotalMilliseconds;

        /// <summary>
        /// The milliseconds count from 1970-01-01 UTC; the date is given back in the zone asked for.
        /// </summary>
        public static DateTime ConverteMileSegundosUtcZonaParaData(this long milesegundos, DateTimeKind zona = DateTimeKind.Local)
        {
            var data = Epoca(DateTimeKind.Utc).AddMilliseconds(milesegundos);
            return zona == DateTimeKind.Local ? data.ToLocalTime() : DateTime.SpecifyKind(data, zona);
        }

        /// <summary>
        /// [year, month, day] with optional hour, minute and second, e.g. [2024, 3, 15]; null or
        /// empty gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConverteArrayPraDateTime(this int[] data)
        {
            if (data == null || data.Length < 3)
                return DateTime.MinValue;

            int Parte(int indice) => data.Length > indice ? data[indice] : 0;
            return new DateTime(data[0], data[1], data[2], Parte(3), Parte(4), Parte(5));
        }

        public static DateTime FirstHour(this DateTime data) => data.Date;

        /// <summary>
        /// The last tick of the day, so that a range from FirstHour to LastHour holds the whole day.
        /// </summary>
        public static DateTime LastHour(this DateTime data) => data.Date.AddDays(1).AddTicks(-1);

        public static DateTime FirstDayOfMonth(this DateTime data) => new DateTime(data.Year, data.Month, 1, 0, 0, 0, data.Kind);

        public static DateTime LastDayOfMonth(this DateTime data) =>
            new DateTime(data.Year, data.Month, DateTime.DaysInMonth(data.Year, data.Month), 0, 0, 0, data.Kind);

        /// <summary>
        /// Quarter of the year, 1 to 4, and half of the year, 1 or 2.
        /// </summary>
        public static int ObterTrimestre(this DateTime data) => (data.Month - 1) / 3 + 1;

        public static int ObterSemestre(this DateTime data) => (data.Month - 1) / 6 + 1;
    }
}
