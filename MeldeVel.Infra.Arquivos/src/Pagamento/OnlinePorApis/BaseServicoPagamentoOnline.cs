/*
 * Re-exposes the generic process-online members of BaseServicoProcessoOnline under
 * payment-specific interface types, storing nothing of its own.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{

    public abstract class BaseServicoPagamentoOnline : BaseServicoProcessoOnline
    {
        protected IPagamentoOnlineComunicador ComunicadorWebService
        {
            // Getters use explicit casts, so a value of another type stored through the base
            // property throws InvalidCastException when read here; null passes through.
            get => (IPagamentoOnlineComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IPagamentoOnline PagamentoOnline
        {
            get => (IPagamentoOnline)ProcessoOnline;
            set => ProcessoOnline = value;
        }
        public IPagamentoOnlineApi PagamentoOnlineApi
        {
            get => (IPagamentoOnlineApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }
    }
}
