/*
 * The persistence contract for payment occurrences. It offers lookups by code, slip key, transfer
 * and client transfer, and a batch lookup that takes many payment keys in one call. Some lookups
 * return a lazy IEnumerable and others return a List, so callers that need a count or repeated
 * enumeration should materialise the lazy ones.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    public interface ITodasOcorrenciasDoPagamento
    {
        OcorrenciasDoPagamento ObterPor(int codigo);
        IEnumerable<OcorrenciasDoPagamento> ObterTodas();
        IEnumerable<OcorrenciasDoPagamento> ObterPorPagamento(int chaveBoleto);
        IEnumerable<OcorrenciasDoPagamento> ObterPorTransferencia(int chaveTransferencia);
        List<OcorrenciasDoPagamento> ObterPorTransferenciaCliente(int chaveTransferenciaCliente);
        /// <summary>
        /// This lookup takes a list of payment keys in one call, so callers do not need one query
        /// per payment.
        /// </summary>
        List<OcorrenciasDoPagamento> ObterUltimasOcorrenciaPor(List<int> chavesDosPagamentos);
        void Incluir(OcorrenciasDoPagamento ocorrencia);
        void Incluir(List<OcorrenciasDoPagamento> ocorrencias);
        void Atualizar(OcorrenciasDoPagamento ocorrencia);
        void Remover(OcorrenciasDoPagamento ocorrencia);
        void Remover(List<int> codigos);
    }
}
