/*
 * Base for online payment services: a derived class supplies ConverterRespostaRegistro to turn a
 * raw web-service response into an IPagamentoOnline, while this layer holds the payment documents,
 * the chosen web-service process and access to the communication-test response.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public abstract class BasePagamentoOnline : BaseServicoPagamentoOnline
    {
        protected abstract IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService);

        private object ObterProcessarNoWebService()
        {

            return RespostaDoWebService;
        }

        private object ObterComunicacaoWebService()
        {
            return RespostaDaComunicacaoDoWebService;
        }

        internal List<DocumentoPagamento> DocumentosPagamento { get; set; }
        public EnumTipoProcessoWebService ProcessoWebService { get; set; }

        /// <summary>
        /// Hands back the inherited RespostaDaComunicacaoDoWebService as a plain object.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            var resposta = ObterComunicacaoWebService();
            return resposta;
        }        
    }
}
