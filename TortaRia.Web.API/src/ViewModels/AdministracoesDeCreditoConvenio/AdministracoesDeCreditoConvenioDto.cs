/*
 * Carries the fields of one credit-administration agreement, together with lists of agreements,
 * their layouts, their branches and the available branches. All four lists start empty.
 * DataInativacao is held as a string, so its format is whatever the code filling it writes.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.Filiais;

namespace TortaRia.Web.API.ViewModels.AdministracoesDeCreditoConvenio;

public class AdministracoesDeCreditoConvenioDto
{
    public AdministracoesDeCreditoConvenioDto()
    {
        AdministracoesDeCreditoConvenios = [];
        LayoutsDoConvenio = [];
        FiliaisDoConvenio = [];
        Filiais = [];
    }
    public List<ConvenioAdminCredito> AdministracoesDeCreditoConvenios { get; set; }
    public List<ConvenioAdminCreditoLayout> LayoutsDoConvenio { get; set; }
    public List<ConvenioAdminCreditoFilial> FiliaisDoConvenio { get; set; }
    public List<Filial> Filiais { get; set; }
    public int Codigo { get; set; }
    public string Descricao { get; set; }
    public string Convenio { get; set; }
    public bool Inativo { get; set; }
    public string DataInativacao { get; set; }
}
