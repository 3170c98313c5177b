/*
 * Carries the company options for a combo list. The list starts empty, and only code in the same
 * assembly can replace it.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.AdministracoesDeAprovacao
{
    public class AdministracaoAprovacaoCobrancaAuxiliaresDto
    {
        public AdministracaoAprovacaoCobrancaAuxiliaresDto()
        {
            Empresas = [];
        }
        public List<DadosParaCombo> Empresas {get; internal set;}
    }
}
