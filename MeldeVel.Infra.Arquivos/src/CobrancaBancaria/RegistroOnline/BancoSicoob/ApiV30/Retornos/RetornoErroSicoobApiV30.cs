using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    /// <summary>
    /// Error reply: a list of messages, or a single code and message.
    /// </summary>
    public class RetornoErroSicoobApiV30
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }

        /// <summary>
        /// Starts empty, so a message can be added when the reply brings none.
        /// </summary>
        public List<ErroSicoobApiV30> mensagens { get; set; } = new List<ErroSicoobApiV30>();

        /// <summary>
        /// Not part of the reply; set when the status shows that the token must be renewed.
        /// </summary>
        public bool ErroToken { get; set; }
    }
}
