/*
 * Data shapes for an error reply from the Santander statement API: a top-level code, message,
 * details and trace data, plus a list of per-field errors. ErroToken is set to true by the caller
 * when the HTTP status is 401, which starts a token renewal.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10.Retorno
{
    public class Error
    {
        public int _code { get; set; }
        public string _field { get; set; }
        public string _message { get; set; }
    }

    public class ErroResponseBancoSantanderExtratoApiV1
    {
        public string _errorCode { get; set; }
        public string _message { get; set; }
        public string _details { get; set; }
        public string _timestamp { get; set; }
        public string _traceId { get; set; }
        public List<Error> _errors { get; set; }
        public bool ErroToken { get; set; }
    }
}
