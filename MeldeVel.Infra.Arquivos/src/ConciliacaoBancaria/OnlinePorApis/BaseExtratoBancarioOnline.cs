/*
 * Base for each bank's statement handler. ExtratoBancarioOnline assigns the transactions and
 * process type before it triggers processing. Subclasses must implement ConverterRespostaRegistro
 * to turn a raw web service reply into a statement.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public abstract class BaseExtratoBancarioOnline : BaseServicoExtratoBancarioOnline
    {
        /// <summary>
        /// The setter is internal, so only code in this assembly can fill the list.
        /// ExtratoBancarioOnline hands it its own list.
        /// </summary>
        internal List<ExtratoTransacao> ExtratoTransacoes { get; set; }

        public Infra.Arquivos.ProcessamentoOnline.EnumTipoProcessoWebService ProcessoWebService { get; set; }

        /// <summary>
        /// Returns the communication response already stored in the base class. It does not start a
        /// new call itself.
        /// </summary>
        public object TestarComunicacaoComWebService()
        {
            object retorno = this.ObterComunicacaoWebService();
            return retorno;
        }

        private object ObterProcessarNoWebService()
        {
            return this.RespostaDoWebService;
        }

        private object ObterComunicacaoWebService()
        {
            return this.RespostaDaComunicacaoDoWebService;
        }

        protected abstract IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService);

    }
}
