using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao
{
    /// <summary>
    /// Base class for the acquirers' web-service readers: the reader asks its communicator for the
    /// statement and turns the response into card transactions on ConciliacaoDeCartao.
    /// </summary>
    public abstract class BaseLeitorDeWebService
    {
        public IConciliacaoCartao ConciliacaoDeCartao { get; set; }
        public ILayoutDeConciliacaoDeCartao LayoutDeConciliacaoDeCartao { get; set; }
        public IComunicadorWebService ComunicadorWebService { get; set; }

        public IConciliacaoCartao LeiaRetornoDoWebService()
        {
            return ConverterRespostaEmTransacao(ObterDoWebService());
        }

        public object ObtenhaToken()
        {
            return ObterToken();
        }

        protected virtual object ObterDoWebService()
        {
            return ComunicadorWebService.ObtenhaResposta();
        }

        /// <summary>
        /// A reader whose API needs no authorisation request has no token to give.
        /// </summary>
        protected virtual object ObterToken()
        {
            return null;
        }

        protected abstract IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService);
    }
}
