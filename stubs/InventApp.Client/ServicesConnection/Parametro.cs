// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): a named setting of a registered service.
namespace InventApp.Client.ServicesConnection
{
    public class Parametro
    {
        public string Nome { get; set; }
        public string Valor { get; set; }
    }
}
