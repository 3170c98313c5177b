using System;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// An empty date editor reports DateTime.MinValue; a filter takes that as "no bound".
    /// </summary>
    public static class ExtensoesDeData
    {
        public static DateTime? ObterNullIfDateMin(this DateTime data) => data == DateTime.MinValue ? null : data;
    }
}
