/*
 * Shapes the error body of Safra API v3.0. It holds a top-level code and message, an optional
 * nested mensagem with its own code and message, free-text details, and a list of field errors.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos
{
    public class RetornoErroBancoSafraApiV30
    {
        public string code { get; set; }
        public string message { get; set; }
        public Mensagem mensagem { get; set; }
        public string details { get; set; }
        public List<Field> fields { get; set; }

        public bool ErroToken { get; set; }
    }

    public class Mensagem
    {
        public string code { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Each entry names a rejected field, the reason for the rejection and the value that was sent.
    /// </summary>
    public class Field
    {
        public string name { get; set; }
        public string message { get; set; }
        public string value { get; set; }
    }
}
