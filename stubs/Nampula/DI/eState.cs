// Stand-in for Nampula.DI (the add-on framework's data layer, not served): what saving a record
// will do with it. The code names the same states in two spellings.
namespace Nampula.DI
{
    public enum eState
    {
        stNone = 0,
        stInsert = 1,
        stUpdate = 2,
        stDelete = 3,

        Inserted = stInsert,
        Updated = stUpdate,
        Delete = stDelete,
        Deleted = stDelete,
    }
}
