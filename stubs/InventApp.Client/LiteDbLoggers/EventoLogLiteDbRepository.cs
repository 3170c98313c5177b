// Stand-in for InventApp.Client (the LiteDB logger of the registered services): the log of one service, a LiteDB file beside the registry.
using System.IO;
using InventApp.Client.InfrasLiteDb;

namespace InventApp.Client.LiteDbLoggers
{
    public class EventoLogLiteDbRepository : RepositorioLiteDb<EventoLog>
    {
        public EventoLogLiteDbRepository(string bancoDadosLog, ServiceLiteDbRepositorio serviceLiteDbRepositorio)
            : base(Path.Combine(Path.GetDirectoryName(serviceLiteDbRepositorio.CaminhoDoBanco), bancoDadosLog))
        {
        }
    }
}
