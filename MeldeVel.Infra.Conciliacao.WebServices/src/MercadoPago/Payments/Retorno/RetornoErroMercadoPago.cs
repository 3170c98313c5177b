using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments.Retorno
{
    /// <summary>
    /// Error body of the payments API; the reader quotes the first cause's code and description.
    /// </summary>
    public class RetornoErroMercadoPago
    {
        public string message { get; set; }

        public List<Cause> cause { get; set; }

        public class Cause
        {
            public string code { get; set; }

            public string description { get; set; }
        }
    }
}
