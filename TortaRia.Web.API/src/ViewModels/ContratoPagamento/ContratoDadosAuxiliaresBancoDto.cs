/*
 * Groups the bank-specific option lists for the payment contract form, together with the API form
 * settings in DadosApi. Every setter is internal, so only code in this assembly can replace a
 * property.
 */
namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ContratoDadosAuxiliaresBancoDto
    {
        public ContratoDadosAuxiliaresBancoDto()
        {
            // Five lists start empty here; TiposAmbienteApi and DadosApi are not created and start
            // null.
            LayoutsDaRemessa = new List<Auxiliares.DadosParaCombo>();
            LayoutsRetorno = new List<Auxiliares.DadosParaCombo>();
            LayoutsDeDda = new List<Auxiliares.DadosParaCombo>();
            VersaoApi = new List<Auxiliares.DadosParaCombo>();
            versaoWebHook = new List<Auxiliares.DadosParaCombo>();
        }

        public List<Auxiliares.DadosParaCombo> LayoutsDaRemessa { get; internal set; }

        public List<Auxiliares.DadosParaCombo> LayoutsRetorno { get; internal set; }

        public List<Auxiliares.DadosParaCombo> LayoutsDeDda { get; internal set; }
        /// <summary>
        /// Left null by the constructor, unlike the other lists here, so check for null before
        /// adding items.
        /// </summary>
        public List<Auxiliares.DadosParaCombo> TiposAmbienteApi { get; internal set; }
        public List<Auxiliares.DadosParaCombo> VersaoApi { get; internal set; }
        /// <summary>
        /// Null until assigned; when set, it carries the field flags and labels from
        /// ApiPagamentoDto.
        /// </summary>
        public ApiPagamentoDto DadosApi { get; internal set; }
        public List<Auxiliares.DadosParaCombo> versaoWebHook { get; internal set; }
    }
}
