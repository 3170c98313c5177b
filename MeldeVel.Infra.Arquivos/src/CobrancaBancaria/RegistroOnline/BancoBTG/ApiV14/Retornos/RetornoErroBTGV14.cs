/*
 * Error response shape whose lowercase properties mirror the payload keys, with errors holding one
 * id and message pair per field; ErroToken is the one PascalCase member.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14.Retornos
{
    public class RetornoErroCampoBTGV14
    {
        public string id { get; set; }
        public string message { get; set; }
    }

    public class RetornoErroBTGV14
    {
        public string code { get; set; }
        public string message { get; set; }
        public string error { get; set; }
        public List<RetornoErroCampoBTGV14> errors { get; set; }

        public bool ErroToken { get; set; }

    }

}
