/*
 * Storage contract for a contract's remittance actions: lookup by code or by contract code, and
 * list-based insert, update and removal.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioAcoesDaRemessa
    {
        ContratoBancarioAcoesDaRemessa ObterPor(int codigo);
        List<ContratoBancarioAcoesDaRemessa> ObterPorContratoCodigo(int contratoCodigo);
        void Incluir(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa);
        void Atualizar(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa);
        void Remover(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa);
        /// <summary>
        /// Takes a contract id, while the list overload above takes the action records themselves.
        /// </summary>
        void Remover(int contratoId);
    }
}
