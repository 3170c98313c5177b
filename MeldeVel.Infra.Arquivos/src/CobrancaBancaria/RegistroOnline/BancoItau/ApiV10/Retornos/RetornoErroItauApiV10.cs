using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10.Retornos
{
    /// <summary>
    /// Error reply of the registration API: general message and one entry per rejected field.
    /// </summary>
    public class RetornoErroItauApiV10
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
        public List<RetornoErroCampoItauApiV10> campos { get; set; }

        /// <summary>
        /// Not part of the reply; set when the status shows that the token must be renewed.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    public class RetornoErroCampoItauApiV10
    {
        public string campo { get; set; }
        public string mensagem { get; set; }
        public string valor { get; set; }
    }
}
