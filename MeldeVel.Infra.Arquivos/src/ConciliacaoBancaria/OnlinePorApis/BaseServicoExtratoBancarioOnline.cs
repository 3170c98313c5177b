/*
 * Gives typed views of the untyped slots in BaseServicoProcessoOnline. Each setter writes the
 * shared slot, and each getter casts it back, so a slot holding an incompatible type throws
 * InvalidCastException on read.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public abstract class BaseServicoExtratoBancarioOnline : BaseServicoProcessoOnline
    {
        protected IExtratoBancarioOnlineComunicador ComunicadorWebService
        {
            get => (IExtratoBancarioOnlineComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IExtratoBancarioOnline ExtratoBancarioOnline
        {
            get => (IExtratoBancarioOnline)ProcessoOnline;
            set => ProcessoOnline = value;
        }

        public IExtratoBancarioOnlineApi ExtratoBancarioOnlineApi
        {
            get => (IExtratoBancarioOnlineApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }
    }
}
