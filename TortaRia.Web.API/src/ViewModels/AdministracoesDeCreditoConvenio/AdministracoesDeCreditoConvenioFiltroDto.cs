/*
 * Option lists for the agreement filter. The constructor initialises four of the five lists;
 * TipoRelatorio is left null until assigned.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.AdministracoesDeCreditoConvenio;

public class AdministracoesDeCreditoConvenioFiltroDto
{
    public AdministracoesDeCreditoConvenioFiltroDto()
    {
        VersaoApi = [];
        TipoAmbienteApi = [];
        VersaoWebHook = [];
        CertificadoApi = [];
    }
    public List<DadosParaCombo> VersaoApi {get; set;}
    public List<DadosParaCombo> TipoAmbienteApi {get; set;}
    public List<DadosParaCombo> VersaoWebHook {get; set;}
    public List<DadosParaCombo> CertificadoApi {get; set;}
    public List<DadosParaCombo> TipoRelatorio { get; set; }
}
