/*
 * Gives the generic online-process base typed names for collection registration. Each property
 * casts the inherited ProcessoOnlineComunicador, ProcessoOnline or ProcessoOnlineApi on read and
 * writes straight back to it, so the typed and untyped names share one value.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    public abstract class BaseServicoRegistroOnlineCobranca : BaseServicoProcessoOnline
    {
        protected IRegistroOnlineCobrancaComunicador ComunicadorWebService
        {
            // A stored non-null value that does not implement this interface makes the getter
            // throw InvalidCastException, while null passes through.
            get => (IRegistroOnlineCobrancaComunicador) ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }
        public IRegistroOnlineCobranca RegistroOnlineCobranca
        {
            get => (IRegistroOnlineCobranca)ProcessoOnline;
            set => ProcessoOnline = value;
        }
        public IRegistroOnlineCobrancaApi RegistroOnlineCobrancaApi
        {
            get => (IRegistroOnlineCobrancaApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }
    }
}
