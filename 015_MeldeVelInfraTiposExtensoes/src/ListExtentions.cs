namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ListExtentions
    {
        public static bool IsZeroOrNull<T>(this IEnumerable<T> lista) => lista == null || !lista.Any();
    }
}
