using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Error answer of the payments API. The underscore names follow the JSON keys; ErroToken and
    /// JsonRetorno are filled by the reader, not by the bank.
    /// </summary>
    public class RetornoSantanderErroV10
    {
        public string _errorCode { get; set; }
        public string _message { get; set; }
        public string _details { get; set; }
        public List<RetornoSantanderErroCampoV10> _errors { get; set; }

        /// <summary>
        /// True when the token was refused (HTTP 401), so the caller renews it and sends again.
        /// </summary>
        public bool ErroToken { get; set; }
        public string JsonRetorno { get; set; }
    }
}
