/*
 * Repository contract for occurrence reasons, keyed by occurrence codes: batch read, insert and
 * removal. There is no update, so a change has to go through removal and insertion.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public interface ITodosOsRetornoCobrancaOcorrenciaMotivo
    {
        List<RetornoCobrancaOcorrenciaMotivo> ObterPor(List<int> ocorrenciaIds);
        void Incluir(List<RetornoCobrancaOcorrenciaMotivo> motivos);
        void Remover(List<RetornoCobrancaOcorrenciaMotivo> motivos);
        /// <summary>
        /// Removes every reason of the given occurrences.
        /// </summary>
        void Remover(List<int> ocorrenciaIds);
    }
}
