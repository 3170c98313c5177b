using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Lookup of the sources for card ledger accounts.
    /// </summary>
    public interface ITodasOrigemContaContabilCartao
    {
        /// <summary>
        /// Faz a busca de todos as origens de conta de cartão possíveis
        /// </summary>
        /// <returns>
        /// Lista de origens de conta cartão possíveis
        /// </returns>
        List<KeyValuePair<int, string>> ObterTodas();
    }
}
