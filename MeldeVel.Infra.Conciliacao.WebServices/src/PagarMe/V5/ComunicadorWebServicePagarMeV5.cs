using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Tipos.Formatadoess;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5
{
    /// <summary>
    /// The Pagar.me reader's GET: the same request as the PagSeguro V2.01 communicator (base URI
    /// plus the API path, headers and query parameters).
    /// </summary>
    public class ComunicadorWebServicePagarMeV5 : ComunicadorWebServicePagSeguroV20
    {
        public ComunicadorWebServicePagarMeV5(IConversor conversor) : base(conversor)
        {
        }
    }
}
