/*
 * Base for online collection-registration handlers. Each subclass holds the collection documents
 * it works on and the web-service process kind. Each subclass must also turn a raw web-service
 * response into an IRegistroOnlineCobranca. TestarComunicacaoComWebService hands back the
 * inherited communication response unchanged, typed as object.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;
using System.Net.Http;
using System.ServiceModel;
using MeldeVel.Infra.Arquivos.Comum;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    public abstract class BaseRegistroOnlineCobranca : BaseServicoRegistroOnlineCobranca
    {
        internal List<DocumentoCobranca> DocumentosDeCobranca { get; set; }
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        public object TestarComunicacaoComWebService()
        {
            // Reads the inherited RespostaDaComunicacaoDoWebService through
            // ObterComunicacaoWebService, with no cast or check applied.
            var resposta = ObterComunicacaoWebService();

            return resposta;
        }
        protected abstract IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService);
        private object ObterProcessarNoWebService()
        {
            return RespostaDoWebService;
        }
        private object ObterComunicacaoWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }
    }
}
