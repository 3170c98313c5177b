/*
 * Error payload returned by the Itaú API, read from JSON into public lower-case properties that
 * match the response field names, with optional per-field details and a flag for token failures.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20.Retornos
{
    public class RetornoErroItauApiV20
    {
        private string _messagem;
        public string codigo { get; set; }
        public string mensagem
        {
            get
            {
                // Falls back to the English "message" field when "mensagem" is null or empty, so
                // callers get whichever text the response carried.
                return !string.IsNullOrEmpty(_messagem) ? _messagem : message;
            }
            set
            {
                _messagem = value;
            }
        }
        public string message { get; set; }
        public List<RetornoErroCampoApiV20> campos { get; set; }

        public bool ErroToken { get; set; }
    }

    public class RetornoErroCampoApiV20
    {
        public string campo { get; set; }
        public string mensagem { get; set; }
        public string valor { get; set; }
    }
}
