namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MeldeVel.Infra.Tipos.LogsCadastro;

    public static class ListExtentions
    {
        public static bool IsZeroOrNull<T>(this IEnumerable<T> lista) => lista == null || !lista.Any();

        /// <summary>
        /// True when the sequence is null or has no items; a string is empty the same way
        /// (null or "").
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> lista) => lista.IsZeroOrNull();

        /// <summary>
        /// A new list holding only the given item.
        /// </summary>
        public static List<T> ParaLista<T>(this T item) => new List<T> { item };

        /// <summary>
        /// The items that have a counterpart in the other list (paired by mesmo) and differ from it
        /// in some public property, leaving out the names given; items with no counterpart are left out.
        /// </summary>
        public static List<T> ObterDiferentesPor<T>(this IEnumerable<T> lista, IEnumerable<T> outros, Func<T, T, bool> mesmo, params string[] ignorar) where T : class =>
            lista.Where(x => outros.FirstOrDefault(o => mesmo(x, o)) is T outro && !x.PublicInstancePropertiesEqual(outro, ignorar)).ToList();

        /// <summary>
        /// One log row for each property that differs between an item and its counterpart in the
        /// other list (paired by mesmo), as PropriedadePublicaDiferente gives them.
        /// </summary>
        public static List<LogCadastro> ObterDiferentesParaLog<T>(this IEnumerable<T> lista, IEnumerable<T> outros, Func<T, T, bool> mesmo, params string[] ignorar) where T : class =>
            lista.SelectMany(x => outros.FirstOrDefault(o => mesmo(x, o)) is T outro ? x.PropriedadePublicaDiferente(outro, ignorar) : new List<LogCadastro>()).ToList();
    }
}
