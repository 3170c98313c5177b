// Stand-in for InventApp.Client (the LiteDB logger of the registered services): adds the LiteDB log to a logging builder (from Information up when no level is given, as the logging builder itself).
using InventApp.Client.InfrasLiteDb;
using Microsoft.Extensions.Logging;

namespace InventApp.Client.LiteDbLoggers
{
    public static class LiteDbLoggerExtensions
    {
        public static ILoggingBuilder AddDbLiteProvider(this ILoggingBuilder builder, RepositorioLiteDb<EventoLog> repositorio, LogLevel nivelMinimo = LogLevel.Information)
        {
            builder.SetMinimumLevel(nivelMinimo);
            return builder.AddProvider(new LiteDbLoggerProvider(repositorio, nivelMinimo));
        }
    }
}
