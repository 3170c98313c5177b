// Stand-in for Nampula.DI (the add-on framework's data layer, not served): the database kinds a
// company can run on.
namespace Nampula.DI
{
    public enum DbServerType
    {
        dst_MSSQL = 0,
        dst_Hana = 1,
    }
}
