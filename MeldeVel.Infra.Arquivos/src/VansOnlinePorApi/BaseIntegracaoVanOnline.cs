using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// Base of each VAN's integration. Only classes whose direct base type is this one are found
    /// by IntegracaoVanOnlineApis. The typed views cast the generic online-process members, so a
    /// stored value of another type throws on read.
    /// </summary>
    public abstract class BaseIntegracaoVanOnline : BaseServicoProcessoOnline
    {
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        /// <summary>
        /// The files of the request, and of the result: the same list as the integration's
        /// ArquivosVan while a process runs.
        /// </summary>
        public List<ArquivoVan> ArquivosVan { get; set; } = new List<ArquivoVan>();

        /// <summary>
        /// Matches the names and dates of the files a VAN offers against the configured templates
        /// and period.
        /// </summary>
        protected ServicoDeNomeArquivoVan ServicoDeNomeArquivoVan { get; } = new ServicoDeNomeArquivoVan();

        protected IIntegracaoVanOnlineComunicador ComunicadorWebService
        {
            get => (IIntegracaoVanOnlineComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IIntegracaoVanOnline IntegracaoVanOnline
        {
            get => (IIntegracaoVanOnline)ProcessoOnline;
            set => ProcessoOnline = value;
        }

        public IIntegracaoVanOnlineApi IntegracaoVanOnlineApi
        {
            get => (IIntegracaoVanOnlineApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }

        /// <summary>
        /// Turns a VAN's raw answer into the integration model; the readers write their results
        /// onto ArquivosVan, so by default the integration is returned as it is.
        /// </summary>
        protected virtual IIntegracaoVanOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoVanOnline;
        }

        /// <summary>
        /// Returns the communication test's answer, running the test on first read.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }
    }
}
