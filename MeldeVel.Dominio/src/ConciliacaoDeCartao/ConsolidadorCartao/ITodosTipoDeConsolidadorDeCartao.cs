using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao
{
    /// <summary>
    /// Lookup of the consolidator types.
    /// </summary>
    public interface ITodosTipoDeConsolidadorDeCartao
    {
        /// <summary>
        /// Faz a busca de todos os tipos de consolidador possíveis
        /// </summary>
        /// <returns>
        /// Lista de tipos de consolidadores possíveis
        /// </returns>
        List<KeyValuePair<int, string>> ObterTodos();
    }
}
