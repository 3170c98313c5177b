// Stand-in for Nampula.DI (the add-on framework's data layer, not served): helpers on lists of
// records.
using System.Collections.Generic;

namespace Nampula.DI
{
    public static class TableAdapterExtensions
    {
        /// <summary>
        /// Marks every record, so that SaveLines adds, updates or removes it.
        /// </summary>
        public static void SetState<T>(this IEnumerable<T> records, eState state) where T : TableAdapter
        {
            foreach (var record in records) record.StateRecord = state;
        }
    }
}
