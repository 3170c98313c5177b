/*
 * Lists boleto statuses twice: once with int keys, once with string keys.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsBoletoStatus
    {
        List<KeyValuePair<int, string>> ObterTodos();
        List<KeyValuePair<string, string>> ObterTodosString();
    }
}
