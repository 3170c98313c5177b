using System.Collections.Generic;

namespace MeldeVel.Dominio.TiposDeEndereco
{
    /// <summary>
    /// Lists the address types, either as whole objects or as key and value pairs.
    /// </summary>
    public interface ITodosOsTipoDeEndereco
    {
        List<TipoDeEndereco> ObterTodos();
        List<KeyValuePair<int, string>> ObterTodosChavesDeValores();
    }
}
