/*
 * Storage contract for ContratoBancario: full listing, lookup by code, by filters or by
 * certificate id, insert, update, removal, and targeted updates of nosso número, API data and
 * remittance sequence.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancario
    {
        List<ContratoBancario> ObterTodos();
        ContratoBancario ObterPor(int codigo);
        /// <summary>
        /// params lets callers pass zero or more filters inline, for example ObterPor(f1, f2); with
        /// none, the array is empty.
        /// </summary>
        List<ContratoBancario> ObterPor(params IFiltroContratoBancario[] filtros);
        /// <summary>
        /// Incluir returns an int, unlike Atualizar and Remover, which return nothing.
        /// </summary>
        int Incluir(ContratoBancario contratoBancario);
        void Atualizar(ContratoBancario contratoBancario);
        void Remover(ContratoBancario contratoBancario);
        void AtualizarProximoNossoNumero(ContratoBancario contratoBancario);
        void AtualizarDadosApi(ContratoBancario contrato);
        List<ContratoBancario> ObterTodosPor(int certificadoApiId);
        bool ExistemContratosComCertificado(int certificadoApiId);
        void AtualizarSequenciaDeRemessa(ContratoBancario contrato);
        List<ContratoBancario> ObterIntegradosAVanApi(List<int> empresaIds);
    }
}
