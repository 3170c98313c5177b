/*
 * Turns a status text from the bank's payments API into the integer of an occurrence situation.
 * ObterStatusPor trims the text and looks it up, ignoring case, in the table ObterStatus builds.
 * The three pending states all wait for release, AUTHORIZED and SCHEDULED both count as scheduled,
 * and PAYED and PAID both settle.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10
{
    /// <summary>
    /// Maps the payment status texts of the bank's payments API to occurrence situations.
    /// </summary>
    public class TabelaStatusPgamentoSantanderApi
    {
        /// <summary>
        /// The entry of the status, compared without case; null when the status is not listed.
        /// </summary>
        public KeyValuePair<string, int>? ObterStatusPor(string status)
        {
            // A null status stays null after the ?. and matches no key, so the answer is null.
            // "paid " matches PAID because the text is trimmed first.
            var encontrados = ObterStatus().Where(c => string.Equals(c.Key, status?.Trim(), System.StringComparison.OrdinalIgnoreCase)).ToList();
            return encontrados.Any() ? encontrados.First() : (KeyValuePair<string, int>?)null;
        }

        public Dictionary<string, int> ObterStatus()
        {
            // A new dictionary is built on every call, so a caller that changes the one returned
            // does not affect later lookups.
            return new Dictionary<string, int>
            {
                ["PENDING_VALIDATION"] = SituacaoDaOcorrenciaEnum.AguardandoLiberacao.To<int>(),
                ["READY_TO_PAY"] = SituacaoDaOcorrenciaEnum.AguardandoLiberacao.To<int>(),
                ["PENDING_CONFIRMATION"] = SituacaoDaOcorrenciaEnum.AguardandoLiberacao.To<int>(),
                ["AUTHORIZED"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["SCHEDULED"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
                ["PAYED"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
                ["PAID"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
                ["REJECTED"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
                ["CANCELED"] = SituacaoDaOcorrenciaEnum.Cancelado.To<int>()
            };
        }
    }
}
