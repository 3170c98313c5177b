/*
 * Storage contract for client identifications kept per contract. It looks up records by id, by
 * contract and bank-side code, or by contract and company-side code. Lists come by contract, for
 * recurrence across contract ids, or by contract and recurrence ids. Incluir, Atualizar and both
 * Remover overloads work on arrays, and AtualizarDadosRecorrencia updates one record.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioIdentificacaoClienteNoBanco
    {
        ContratoBancarioIdentificacaoClienteNoBanco ObterPor(int id);
        /// <summary>
        /// Matches the bank-side client code, while ObterPorCodigoNaEmpresa below matches the
        /// company-side code of the same contract.
        /// </summary>
        ContratoBancarioIdentificacaoClienteNoBanco ObterPor(int contratoId, string clientNoBanco);
        ContratoBancarioIdentificacaoClienteNoBanco ObterPorCodigoNaEmpresa(int contratoId, string clientNaEmpresa);
        List<ContratoBancarioIdentificacaoClienteNoBanco> ObterTodosPor(int contratoId);
        List<ContratoBancarioIdentificacaoClienteNoBanco> ObterParaRecorrencia(List<int> contratosIds);
        void Incluir(ContratoBancarioIdentificacaoClienteNoBanco[] clientes);
        void Atualizar(ContratoBancarioIdentificacaoClienteNoBanco[] clientes);
        void AtualizarDadosRecorrencia(ContratoBancarioIdentificacaoClienteNoBanco cliente);
        void Remover(ContratoBancarioIdentificacaoClienteNoBanco[] clientes);
        /// <summary>
        /// Takes an array of contract ids, while the overload above takes client records.
        /// </summary>
        void Remover(int[] contratosIds);
        List<ContratoBancarioIdentificacaoClienteNoBanco> ObterPorContratoRecorrencia(int contratoId, List<string> recorrenciasIds);
    }
}
