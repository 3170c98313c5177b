/*
 * Carries an error reply: problem-style fields with a violacoes list of reason and property, plus
 * the token endpoint's error and error_description.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos
{
    public class RetornoErroSicoobPixV20
    {
        public string type { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public string status { get; set; }
        public string correlationId { get; set; }
        public List<Violacoes> violacoes { get; set; }
        /// <summary>
        /// Set by the registration code, true only for an HTTP 401 reply.
        /// </summary>
        public bool ErroToken { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }

    public class Violacoes
    {
        public string razao { get; set; }
        public string propriedade { get; set; }
    }
}
