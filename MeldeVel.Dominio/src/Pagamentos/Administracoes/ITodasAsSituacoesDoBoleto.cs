/*
 * Lists boleto situations as int keys with string values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodasAsSituacoesDoBoleto
    {
        List<System.Collections.Generic.KeyValuePair<int, string>> ObterTodos();
    }
}
