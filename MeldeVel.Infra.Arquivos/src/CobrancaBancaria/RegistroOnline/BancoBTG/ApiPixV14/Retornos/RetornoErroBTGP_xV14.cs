/*
 * Error reply shapes: code is overwritten with the HTTP status, the first errors entry's message
 * wins over message, and ErroToken marks 401 replies.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos
{
    public class RetornoErroCampoBTGV14Pix
    {
        public string id { get; set; }
        public string message { get; set; }
    }

    public class RetornoErroBTGPìxV14
    {
        public string code { get; set; }
        public string message { get; set; }
        public List<RetornoErroCampoBTGV14Pix> errors { get; set; }
        public bool ErroToken { get; set; }
    }

}
