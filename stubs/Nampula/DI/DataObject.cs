// Stand-in for Nampula.DI (the add-on framework's data layer, not served): an object kept in a
// database.
namespace Nampula.DI
{
    public class DataObject
    {
        /// <summary>
        /// The database that holds the object; the connection's own database when empty.
        /// </summary>
        public string DBName { get; set; }
    }
}
