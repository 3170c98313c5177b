/*
 * Storage contract for contract-company links, looked up by contract, by contract and company
 * pair, or by company and payment form.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioEmpresa
    {
        List<ContratoBancarioEmpresa> ObterTodosPor(int contratoCodigo);
        /// <summary>
        /// Takes both codes and returns one link, while ObterTodosPor(contratoCodigo) returns every
        /// link of a contract.
        /// </summary>
        ContratoBancarioEmpresa ObterPor(int contratoCodigo, int empresaCodigo);
        void Incluir(List<ContratoBancarioEmpresa> contratoBancarioEmpresas);
        void Atualizar(List<ContratoBancarioEmpresa> contratoBancarioEmpresas);
        void Remover(List<ContratoBancarioEmpresa> contratoBancarioEmpresas);
        void Remover(int contratoId);
        /// <summary>
        /// A single company id and payment form here; the overload below takes lists of both.
        /// </summary>
        List<ContratoBancarioEmpresa> ObterTodosPor(int empresaId, string formaDePagamento);
        List<ContratoBancarioEmpresa> ObterTodosPor(List<int> empresasIds, List<string> formasDePagamento);
    }
}
