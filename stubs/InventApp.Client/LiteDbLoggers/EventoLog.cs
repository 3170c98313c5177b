// Stand-in for InventApp.Client (the LiteDB logger of the registered services): one log entry.
using System;

namespace InventApp.Client.LiteDbLoggers
{
    public class EventoLog
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string Nivel { get; set; }
        public string Categoria { get; set; }
        public string Mensagem { get; set; }
        public string Excecao { get; set; }
    }
}
