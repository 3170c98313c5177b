// Stand-in for Nampula.DI (the add-on framework's data layer, not served): one database of the
// add-on and the assembly whose table adapters it holds.
using System.Reflection;

namespace Nampula.DI
{
    public class DataBaseAdapter
    {
        /// <summary>
        /// Leaves the transactions' isolation level as the server gives it.
        /// </summary>
        public bool NotCheckIsoationLevel { get; set; }

        public string DataBaseName { get; set; }

        public Assembly Assembly { get; set; }

        /// <summary>
        /// A new object bound to this database.
        /// </summary>
        protected TT CreateObject<TT>() where TT : DataObject, new()
        {
            return new TT { DBName = DataBaseName };
        }
    }
}
