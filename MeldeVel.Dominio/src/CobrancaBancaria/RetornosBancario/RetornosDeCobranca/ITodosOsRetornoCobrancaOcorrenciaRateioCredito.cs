/*
 * Repository contract for the credit splits of occurrences, keyed by occurrence codes: batch read,
 * insert, update, and removal by rows or codes. ValidarRetorno reads and updates them in chunks of
 * 1000.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public interface ITodosOsRetornoCobrancaOcorrenciaRateioCredito
    {
        List<RetornoCobrancaOcorrenciaRateioCredito> ObterPor(List<int> ocorrenciaIds);
        void Incluir(List<RetornoCobrancaOcorrenciaRateioCredito> rateios);
        void Atualizar(List<RetornoCobrancaOcorrenciaRateioCredito> rateios);
        void Remover(List<RetornoCobrancaOcorrenciaRateioCredito> rateios);
        /// <summary>
        /// Removes every split of the given occurrences.
        /// </summary>
        void Remover(List<int> ocorrenciaIds);
    }
}
