using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// Base of each bank's webhook reader. Only classes whose direct base type is this one are
    /// found by IntegracaoWebHookApis. The typed views cast the generic online-process members, so
    /// a stored value of another type throws on read.
    /// </summary>
    public abstract class BaseIntegracaoWebHook : BaseServicoProcessoOnline
    {
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        /// <summary>
        /// The notices read; the same list as the integration's DocumentosWebHook while a query
        /// runs.
        /// </summary>
        public List<DocumentoWebHook> DocumentosWebHook { get; set; } = new List<DocumentoWebHook>();

        protected IIntegracaoWebHookComunicador ComunicadorWebService
        {
            get => (IIntegracaoWebHookComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IIntegracaoWebHook IntegracaoWebHook
        {
            get => (IIntegracaoWebHook)ProcessoOnline;
            set => ProcessoOnline = value;
        }

        public IIntegracaoWebHookApi IntegracaoWebHookApi
        {
            get => (IIntegracaoWebHookApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }

        /// <summary>
        /// Each bank turns its raw answer into the integration model.
        /// </summary>
        protected abstract IIntegracaoWebHook ConverterRespostaRegistro(object respostaDoWebService);

        /// <summary>
        /// Returns the communication test's answer, running the test on first read.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }
    }
}
