/*
 * Holds three journal remark templates, each paired with a test string: one general, one for
 * transfers between accounts and one for transfers to a client.
 */
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ObservacaoDiarioDto
    {
        public string TemplateObservacaoDiario { get; set; }
        public string ObservacaoDiarioTeste { get; set; }
        public string TemplateTransferenciaEntreContasObservacaoDiario { get; set; }
        public string TransferenciaEntreContasObservacaoDiarioTeste { get; set; }
        public string TemplateTransferenciaParaClienteObservacaoDiario { get; set; }
        public string TransferenciaParaClienteObservacaoDiarioTeste { get; set; }
  

        /// <summary>
        /// The constructor sets nothing, so all six strings start null until a caller fills them.
        /// </summary>
        public ObservacaoDiarioDto()
        {
        }
    }
}
