/*
 * Storage contract for a contract's custom fields: list lookup by contract code and list-based
 * insert, update and removal.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioCampoCustomizado
    {
        List<ContratoBancarioCampoCustomizado> ObterTodosPor(int contratoCodigo);
        void Incluir(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos);
        void Atualizar(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos);
        void Remover(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos);
        /// <summary>
        /// Takes a contract id, while the list overload takes the field records themselves.
        /// </summary>
        void Remover(int contratoId);
    }
}
