using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Tipos.Formatadoess;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10
{
    /// <summary>
    /// The Stripe reader's GET: the same request as the PagSeguro V2.01 communicator (base URI plus
    /// the API path with its query, headers and parameters), built without arguments as the reader
    /// creates it.
    /// </summary>
    public class ComunicadorWebServiceStripeV10 : ComunicadorWebServicePagSeguroV20
    {
        public ComunicadorWebServiceStripeV10() : base(new Conversor())
        {
        }
    }
}
