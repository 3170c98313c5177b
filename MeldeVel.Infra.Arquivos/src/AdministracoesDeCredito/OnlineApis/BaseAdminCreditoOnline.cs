using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    /// <summary>
    /// Base of each credit bureau's online query. Only classes whose direct base type is this one
    /// are found by IntegracaoAdminCreditoOnlineApis. The typed views cast the generic
    /// online-process members, so a stored value of another type throws on read.
    /// </summary>
    public abstract class BaseAdminCreditoOnline : BaseServicoProcessoOnline
    {
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        protected IIntegracaoAdminCreditoOnlineComunicador ComunicadorWebService
        {
            get => (IIntegracaoAdminCreditoOnlineComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IIntegracaoAdminCreditoOnline IntegracaoAdminCreditoOnline
        {
            get => (IIntegracaoAdminCreditoOnline)ProcessoOnline;
            set => ProcessoOnline = value;
        }

        public IIntegracaoAdminCreditoOnlineApi IntegracaoAdminCreditoOnlineApi
        {
            get => (IIntegracaoAdminCreditoOnlineApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }

        /// <summary>
        /// Each bureau turns its raw answer into the integration model.
        /// </summary>
        protected abstract IIntegracaoAdminCreditoOnline ConverterRespostaRegistro(object respostaDoWebService);

        /// <summary>
        /// Returns the communication test's answer, running the test on first read.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }
    }
}
