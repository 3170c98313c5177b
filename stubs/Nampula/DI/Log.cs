// Stand-in for Nampula.DI (the add-on framework's data layer, not served): an entry of a
// record's log collection.
namespace Nampula.DI
{
    public class Log
    {
    }
}
