// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): the database server of a connection.
namespace InventApp.Client.ServicesConnection
{
    public enum SapDBProvider
    {
        SQL2014 = 0,
        HANA = 1
    }
}
