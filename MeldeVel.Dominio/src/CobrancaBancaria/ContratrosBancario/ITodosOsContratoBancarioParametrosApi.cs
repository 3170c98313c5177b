/*
 * Storage contract for a contract's API parameters: list lookup by contract code and list-based
 * writes, with removal by records or by contract id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioParametrosApi
    {
        List<ContratoBancarioParametrosApi> ObterTodosPor(int contratoCodigo);
        void Incluir(List<ContratoBancarioParametrosApi> contratoBancarioCampos);
        void Atualizar(List<ContratoBancarioParametrosApi> contratoBancarioCampos);
        void Remover(List<ContratoBancarioParametrosApi> contratoBancarioCampos);
        void Remover(int contratoId);
    }
}
