// Stand-in for InventApp.Client (the LiteDB logger of the registered services): hands out loggers over one log repository.
using InventApp.Client.InfrasLiteDb;
using Microsoft.Extensions.Logging;

namespace InventApp.Client.LiteDbLoggers
{
    public class LiteDbLoggerProvider : ILoggerProvider
    {
        private readonly RepositorioLiteDb<EventoLog> _repositorio;
        private readonly LogLevel _nivelMinimo;

        public LiteDbLoggerProvider(RepositorioLiteDb<EventoLog> repositorio, LogLevel nivelMinimo)
        {
            _repositorio = repositorio;
            _nivelMinimo = nivelMinimo;
        }

        public ILogger CreateLogger(string categoryName) => new LiteDbLogger(categoryName, _repositorio, _nivelMinimo);

        public void Dispose()
        {
        }
    }
}
