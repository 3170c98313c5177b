/*
 * Error payload returned by the API: a single type, parameter and message, plus a nested list of
 * errors of the same shape. The constructor starts the list empty, so Any() works on a new
 * instance.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1.Retornos
{
    public class RetornoErroBradescoPagarMeApiV1
    {
        public RetornoErroBradescoPagarMeApiV1()
        {
            errors = new List<RetornoErroBradescoPagarMeApiV1>();
        }

        public string type { get; set; }
        public string parameter_name { get; set; }
        public string message { get; set; }

        public List<RetornoErroBradescoPagarMeApiV1> errors { get; set; }
    }
}
