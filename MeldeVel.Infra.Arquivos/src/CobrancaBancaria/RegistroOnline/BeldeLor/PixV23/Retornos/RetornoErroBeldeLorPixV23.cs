/*
 * Holds the Pix API's error reply as deserialized from JSON, with its violations, plus a locally
 * set token flag.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23.Retornos
{
    public class RetornoErroBeldeLorPixV23
    {
        public string type { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public string status { get; set; }
        public string userHelp { get; set; }
        public List<Violacoes> violacoes { get; set; }
        /// <summary>
        /// ConverteRetornoEmResposta sets this for HTTP 401, which triggers the token refresh and
        /// retry.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    public class Violacoes
    {
        public string razao { get; set; }
        public string propriedade { get; set; }
    }
}
