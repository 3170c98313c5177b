/*
 * Forwards every include, update, remove and lookup call for payment occurrences to an injected
 * repository. Three of the four list queries copy the repository's results into a new list, while
 * the client-transfer query hands back the repository's list directly. The only logic of its own
 * fills in each occurrence's origin display text, looked up by key in the static origin list.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    public class ServicoOcorrenciaPagamento : IServicoOcorrenciaPagamento
    {
        private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
        public ServicoOcorrenciaPagamento(ITodasOcorrenciasDoPagamento todasOcorrenciasDoPagamento)
        {
            _todasOcorrenciasDoPagamento = todasOcorrenciasDoPagamento;
        }

        public void Atualizar(OcorrenciasDoPagamento ocorrencia)
        {
            _todasOcorrenciasDoPagamento.Atualizar(ocorrencia);
        }

        public void Incluir(OcorrenciasDoPagamento ocorrencia)
        {
            _todasOcorrenciasDoPagamento.Incluir(ocorrencia);
        }
        public void Incluir(List<OcorrenciasDoPagamento> ocorrencia)
        {
            _todasOcorrenciasDoPagamento.Incluir(ocorrencia);
        }

        public OcorrenciasDoPagamento ObterPor(int codigo)
        {
            return _todasOcorrenciasDoPagamento.ObterPor(codigo);
        }

        public List<OcorrenciasDoPagamento> ObterPorPagamento(int chaveBoleto)
        {
            // ToList gives the caller a new list, so adding or removing items does not affect the
            // repository's sequence.
            return _todasOcorrenciasDoPagamento.ObterPorPagamento(chaveBoleto).ToList();
        }

        public List<OcorrenciasDoPagamento> ObterPorTransferencia(int chaveTransferencia)
        {
            return _todasOcorrenciasDoPagamento.ObterPorTransferencia(chaveTransferencia).ToList();
        }

        public List<OcorrenciasDoPagamento> ObterPorTransferenciaCliente(int chaveTransferenciaCliente)
        {
            // Unlike the other queries, this returns the repository's list itself, without making
            // a copy.
            return _todasOcorrenciasDoPagamento.ObterPorTransferenciaCliente(chaveTransferenciaCliente);
        }

        public List<OcorrenciasDoPagamento> ObterTodas()
        {
            return _todasOcorrenciasDoPagamento.ObterTodas().ToList();
        }

        /// <summary>
        /// Preenche as origens das ocorrências do Pagamento
        /// </summary>
        /// <param name="ocorrencias"></param>
        /// <param name="preencher"></param>
        public void PreencherCombo(List<OcorrenciasDoPagamento> ocorrencias, bool preencher = true)
        {
            // Returns early on an empty list or when preencher is false; a null list throws here,
            // because Any needs a source.
            if (!ocorrencias.Any() || !preencher)
                return;

            // The origin list is fetched once and reused for every occurrence.
            var origensOcorrencia = OrigemDaOcorrenciaDoPagamento.GetOrigemDaOcorrenciaDoPagamento();

            ocorrencias.ForEach(ocorrencia =>
            {
                // Matches on the occurrence's Origem; if several origins share a key, the first
                // one wins.
                var origemOcorrencia = origensOcorrencia.FirstOrDefault(o => o.Key == ocorrencia.Origem);
                // A matched origin with null or empty text gives an empty string, so the value
                // assigned to OrigemCombo is never null.
                ocorrencia.OrigemCombo = string.IsNullOrEmpty(origemOcorrencia.Value) ? string.Empty : origemOcorrencia.Value;
            });
        }

        public void Remover(OcorrenciasDoPagamento ocorrencia)
        {
            _todasOcorrenciasDoPagamento.Remover(ocorrencia);
        }


        public void Remover(List<int> listaDeCodigos)
        {
            _todasOcorrenciasDoPagamento.Remover(listaDeCodigos);
        }
    }
}
