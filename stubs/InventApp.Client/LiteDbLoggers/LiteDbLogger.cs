// Stand-in for InventApp.Client (the LiteDB logger of the registered services): writes each entry to the service's log repository.
using System;
using InventApp.Client.InfrasLiteDb;
using Microsoft.Extensions.Logging;

namespace InventApp.Client.LiteDbLoggers
{
    public class LiteDbLogger : ILogger
    {
        private readonly string _categoria;
        private readonly RepositorioLiteDb<EventoLog> _repositorio;
        private readonly LogLevel _nivelMinimo;

        public LiteDbLogger(string categoria, RepositorioLiteDb<EventoLog> repositorio, LogLevel nivelMinimo)
        {
            _categoria = categoria;
            _repositorio = repositorio;
            _nivelMinimo = nivelMinimo;
        }

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && logLevel >= _nivelMinimo;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            _repositorio.Inserir(new EventoLog
            {
                Data = DateTime.Now,
                Nivel = logLevel.ToString(),
                Categoria = _categoria,
                Mensagem = formatter(state, exception),
                Excecao = exception?.ToString()
            });
        }
    }
}
