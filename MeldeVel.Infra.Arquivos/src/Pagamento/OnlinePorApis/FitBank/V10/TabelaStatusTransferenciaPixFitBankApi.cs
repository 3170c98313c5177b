/*
 * Turns a Pix transfer status text from the provider's API into the integer of an occurrence
 * situation. ObterStatusPor trims the text, matches it without case against the keys of
 * ObterStatus, and returns the entry or null. Created, Registered, Scheduled and InProgress all
 * count as scheduled. Paid and Settled count as settled, and Error and Rejected as rejected.
 * Refunded maps to a reversal.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10
{
    /// <summary>
    /// Maps the Pix transfer status texts of the provider's API to occurrence situations.
    /// </summary>
    public class TabelaStatusTransferenciaPixFitBankApi
    {
        /// <summary>
        /// The entry of the status, compared without case; null when the status is not listed.
        /// </summary>
        public KeyValuePair<string, int>? ObterStatusPor(string status)
        {
            // The keys are in mixed case, as in "InProgress", but the comparison ignores case, so
            // "INPROGRESS" or " inprogress " finds it.
            var encontrados = ObterStatus().Where(c => string.Equals(c.Key, status?.Trim(), System.StringComparison.OrdinalIgnoreCase)).ToList();
            // No two keys differ only by case, so at most one entry is found. First only takes
            // that entry out of the list.
            return encontrados.Any() ? encontrados.First() : (KeyValuePair<string, int>?)null;
        }

        public Dictionary<string, int> ObterStatus()
        {
            return new Dictionary<string, int>
            {
                ["Created"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["Registered"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["Scheduled"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["InProgress"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["Paid"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
                ["Settled"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
                ["Error"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["Rejected"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["Canceled"] = SituacaoDaOcorrenciaEnum.Cancelado.To<int>(),
                ["Refunded"] = SituacaoDaOcorrenciaEnum.Estorno.To<int>()
            };
        }
    }
}
