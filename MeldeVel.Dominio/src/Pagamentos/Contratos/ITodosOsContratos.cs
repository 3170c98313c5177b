/*
 * Defines the persistence contract for payment contracts. Its reads take no layout flags, and
 * Incluir returns an int. It adds queries by certificate id and for contracts whose return or DDA
 * return is processed by the service.
 */
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface ITodosOsContratos
    {
        List<ContratoBancarioDePagamento> ObterTodos();
        List<ContratoBancarioDePagamento> ObterIntegradosAVanApi();
        ContratoBancarioDePagamento ObterPor(int codigoDoContrato);
        int Incluir(ContratoBancarioDePagamento contrato);
        void Atualizar(ContratoBancarioDePagamento contrato);
        void Remover(int codigo);
        List<ContratoBancarioDePagamento> ObterPor(int[] codigos);
        ContratoBancarioDePagamento ObterPadrao();
        List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoPeloServico();
        List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoDdaPeloServico();
        List<ContratoBancarioDePagamento> ObterPorFilial(int filialSelecionada);
        /// <summary>
        /// Takes filters as params, so callers may pass any number of them, including none.
        /// </summary>
        List<ContratoBancarioDePagamento> ObterPor(params IFiltraContratoBancarioDePagamento[] filtros);
        void AtualizarDadosApi(ContratoBancarioDePagamento contrato);
        void AtualizarSquencialApi(ContratoBancarioDePagamento contrato);
        void AtualizarSequencialPagamentoOnline(ContratoBancarioDePagamento contrato);
        void AtualizarSequenciaRemessa(ContratoBancarioDePagamento contrato);
        List<ContratoBancarioDePagamento> ObterTodosPor(int certificadoApiId);
        /// <summary>
        /// Answers with a boolean for a certificate id, whereas ObterTodosPor returns the matching
        /// contracts themselves.
        /// </summary>
        bool ExistemContratosComCertificado(int certificadoApiId);
        void AtualizarDadosDdaApi(ContratoBancarioDePagamento contrato);
    }
}
