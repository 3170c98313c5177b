namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ListExtentions
    {
        public static bool IsZeroOrNull<T>(this IEnumerable<T> lista) => lista == null || !lista.Any();

        /// <summary>
        /// True when the sequence is null or has no items; a string is empty the same way
        /// (null or "").
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> lista) => lista == null || !lista.Any();

        /// <summary>
        /// A new list holding only the given item.
        /// </summary>
        public static List<T> ParaLista<T>(this T item) => new List<T> { item };
    }
}
