/*
 * Repository contract for return occurrences. They are read by one return code and inserted,
 * updated or removed as lists. Bulk removal by return codes is what the service's Remover calls
 * inside its transaction.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public interface ITodosOsRetornoCobrancaOcorrencia
    {
        List<RetornoCobrancaOcorrencia> ObterPor(int retornoId);
        void Incluir(List<RetornoCobrancaOcorrencia> ocorrencias);
        void Atualizar(List<RetornoCobrancaOcorrencia> ocorrencias);
        void Remover(List<RetornoCobrancaOcorrencia> ocorrencias);
        /// <summary>
        /// Removes every occurrence of the given returns.
        /// </summary>
        void Remover(List<int> retornoIds);
    }
}
