using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// Error body of the API; the reader quotes its message, else the first error's.
    /// </summary>
    public class RetornoErroPagarMeV5
    {
        public string message { get; set; }

        public List<ErroPagarMeV5> errors { get; set; }
    }
}
