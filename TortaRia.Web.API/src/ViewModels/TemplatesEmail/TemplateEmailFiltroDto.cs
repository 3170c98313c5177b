/*
 * Holds combo option lists for template type and send type. Both start empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.TemplatesEmail;

public class TemplateEmailFiltroDto
{
    public TemplateEmailFiltroDto()
    {
        Tipo = new List<DadosParaCombo>();
        TipoEnvio = new List<DadosParaCombo>();
    }
    
    public List<DadosParaCombo> Tipo { get; set; }
    public List<DadosParaCombo> TipoEnvio { get; set; }
}
