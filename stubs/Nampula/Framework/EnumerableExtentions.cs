// Stand-in for Nampula.Framework (the add-on framework's helpers, not served): helpers on
// sequences.
using System.Collections.Generic;
using System.Linq;

namespace Nampula.Framework
{
    public static class EnumerableExtentions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();
    }
}
