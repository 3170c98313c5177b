/*
 * The service contract for payment occurrences. It can add, update and remove one occurrence or a
 * batch, fetch one by code, and list all occurrences or those of a slip key, a transfer or a
 * client transfer. Its queries return List, while the repository returns IEnumerable for some of
 * the same lookups.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    public interface IServicoOcorrenciaPagamento
    {
        void Atualizar(OcorrenciasDoPagamento ocorrencia);
        void Incluir(OcorrenciasDoPagamento ocorrencia);
        void Incluir(List<OcorrenciasDoPagamento> ocorrencia);
        OcorrenciasDoPagamento ObterPor(int codigo);
        List<OcorrenciasDoPagamento> ObterPorPagamento(int chaveBoleto);
        List<OcorrenciasDoPagamento> ObterPorTransferencia(int chaveTransferencia);
        List<OcorrenciasDoPagamento> ObterPorTransferenciaCliente(int chaveTransferenciaCliente);
        List<OcorrenciasDoPagamento> ObterTodas();
        void PreencherCombo(List<OcorrenciasDoPagamento> ocorrencias, bool preencher = true);
        void Remover(OcorrenciasDoPagamento ocorrencia);
        /// <summary>
        /// This overload removes by occurrence code, the same int key that ObterPor(int) takes, so
        /// the entities do not need to be loaded first.
        /// </summary>
        void Remover(List<int> listaDeCodigos);
    }
}
