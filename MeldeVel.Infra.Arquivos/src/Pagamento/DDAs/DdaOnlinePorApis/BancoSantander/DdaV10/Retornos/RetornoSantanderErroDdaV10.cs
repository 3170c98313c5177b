/*
 * Shapes the Santander DDA error bodies are deserialized into: a top-level object whose fields
 * cover several error formats, plus ErrosSantanderDda items for field-level errors. ErroToken is
 * not read from the body; the query converter sets it on a 401 to trigger a token renewal.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10.Retornos
{
    public class ErrosSantanderDda
    {
        public string _code { get; set; }
        public string _message { get; set; }
        public string _field { get; set; }
    }

    public class RetornoSantanderErroDdaV10
    {
        public string httpStatus { get; set; }
        public string errorCode { get; set; }
        public string trackingId { get; set; }

        public string type { get; set; }
        public string title { get; set; }
        public string status { get; set; }
        public string detail { get; set; }
        public string _detail { get; set; }
        public string instance { get; set; }
        public string _errorCode { get; set; }
        
        private string _errorMessage { get; set; }
        /// <summary>
        /// Reading prefers a non-empty deserialized message; otherwise it returns the value last
        /// assigned here, so assigning _message never hides a message sent by the API.
        /// </summary>
        public string _message
        {
            get { return !string.IsNullOrEmpty(message) ? message :_errorMessage; }
            set { _errorMessage = value; }
        }
        public string message { get; set; }
        public string _details { get; set; }
        public string _timestamp { get; set; }
        public string _traceId { get; set; }
        public List<ErrosSantanderDda> _errors { get; set; }
        
        public bool ErroToken { get; set; }
        
        public string JsonRetorno { get; set; }
    }
}
