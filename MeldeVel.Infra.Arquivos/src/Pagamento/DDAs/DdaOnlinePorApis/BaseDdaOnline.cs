using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    /// <summary>
    /// Base of each bank's online DDA query. Only classes whose direct base type is this one are
    /// found by DdaOnlineApis. The typed views cast the generic online-process members, so a
    /// stored value of another type throws on read.
    /// </summary>
    public abstract class BaseDdaOnline : BaseServicoProcessoOnline
    {
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        protected IDdaOnlineComunicador ComunicadorWebService
        {
            get => (IDdaOnlineComunicador)ProcessoOnlineComunicador;
            set => ProcessoOnlineComunicador = value;
        }

        public IDdaOnline DdaOnline
        {
            get => (IDdaOnline)ProcessoOnline;
            set => ProcessoOnline = value;
        }

        public IDdaOnlineApi DdaOnlineApi
        {
            get => (IDdaOnlineApi)ProcessoOnlineApi;
            set => ProcessoOnlineApi = value;
        }

        /// <summary>
        /// Each bank turns its raw answer into the DDA model.
        /// </summary>
        protected abstract IDdaOnline ConverterRespostaRegistro(object respostaDoWebService);

        /// <summary>
        /// Returns the communication test's answer, running the test on first read.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }
    }
}
