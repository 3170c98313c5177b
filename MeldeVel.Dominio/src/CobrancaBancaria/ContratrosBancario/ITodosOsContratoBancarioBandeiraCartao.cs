/*
 * Storage contract for card brands linked to contracts: full listing, lookup by contract id,
 * single or list insert, update, and removal by contract.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioBandeiraCartao
    {
        List<ContratoBancarioBandeiraCartao> ObterTodos();
        List<ContratoBancarioBandeiraCartao> ObterPor(int contratoId);
        void Incluir(ContratoBancarioBandeiraCartao contratoBancarioBandeiraCartao);
        /// <summary>
        /// List overload of Incluir; the single-item overload above takes one
        /// ContratoBancarioBandeiraCartao.
        /// </summary>
        void Incluir(List<ContratoBancarioBandeiraCartao> bandeirasCartao);
        void Atualizar(ContratoBancarioBandeiraCartao contratoBancarioBandeiraCartao);
        void RemoverPor(int contratoId);
    }
}
