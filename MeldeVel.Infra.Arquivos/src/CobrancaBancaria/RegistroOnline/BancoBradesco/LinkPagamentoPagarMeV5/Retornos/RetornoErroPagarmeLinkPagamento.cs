using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5.Retornos
{
    /// <summary>
    /// Error reply of the gateway: status and the errors by field.
    /// </summary>
    public class RetornoErroPagarmeLinkPagamento
    {
        public string status { get; set; }
        public Dictionary<string, string> errors { get; set; }

        /// <summary>
        /// Not part of the reply; the body as received.
        /// </summary>
        public string JsonRetorno { get; set; }
    }
}
