/*
 * Carries email templates, local companies and combo options for query fields. All three lists
 * start empty.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;

namespace TortaRia.Web.API.ViewModels.TemplatesEmail;

public class TemplateEmailDto
{
    public TemplateEmailDto()
    {
        this.TemplatesEmail = new List<TemplateEmail>();
        this.EmpresasLocal = new List<EmpresaLocal>();
        // Auxiliares.DadosParaCombo is resolved against the enclosing TortaRia.Web.API.ViewModels
        // namespace, so it needs no using directive.
        this.CamposDaQuery = new List<Auxiliares.DadosParaCombo>();
    }
    
    public List<TemplateEmail> TemplatesEmail { get; set; }
    public List<EmpresaLocal> EmpresasLocal { get; set; }

    public List<Auxiliares.DadosParaCombo> CamposDaQuery { get; set; }
}
