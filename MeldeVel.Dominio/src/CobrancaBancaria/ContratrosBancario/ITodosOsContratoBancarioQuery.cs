/*
 * Storage contract for contract queries: lookup by code or by contract code, and list-based
 * insert, update and removal.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioQuery
    {
        ContratoBancarioQuery ObterPor(int codigo);
        List<ContratoBancarioQuery> ObterPorContrato(int contratoCodigo);
        void Incluir(List<ContratoBancarioQuery> contratoQuery);
        void Atualizar(List<ContratoBancarioQuery> contratoQuery);
        void Remover(List<ContratoBancarioQuery> contratoQuery);
    }
}
