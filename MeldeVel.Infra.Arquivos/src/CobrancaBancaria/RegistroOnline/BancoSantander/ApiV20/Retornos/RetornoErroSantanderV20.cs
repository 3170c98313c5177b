using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos
{
    /// <summary>
    /// Error reply: a code and message, and a list of detailed errors when the bank sends one.
    /// </summary>
    public class RetornoErroSantanderV20
    {
        public string _errorCode { get; set; }
        public string _message { get; set; }
        public List<ErroSantanderV20> _errors { get; set; }

        /// <summary>
        /// Not part of the reply; the body as received.
        /// </summary>
        public string JsonRetorno { get; set; }

        /// <summary>
        /// Not part of the reply; set when the status shows that the token must be renewed.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    public class ErroSantanderV20
    {
        public string _code { get; set; }
        public string _field { get; set; }
        public string _message { get; set; }
    }
}
