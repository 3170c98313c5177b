using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// What every answer of the provider's API carries: whether it succeeded, a message and the
    /// validation messages. Property names follow the JSON keys.
    /// </summary>
    public class RetornoFitBankV10
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<ValidacaoFitBankV10> Validation { get; set; } = new List<ValidacaoFitBankV10>();
        /// <summary>
        /// The raw answer, filled by the reader after deserializing.
        /// </summary>
        public string JsonRetornoApi { get; set; }
    }
}
