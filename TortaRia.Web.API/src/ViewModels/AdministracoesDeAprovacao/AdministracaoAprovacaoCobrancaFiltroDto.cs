/*
 * Filter holding the selected company ids. The list starts empty, so callers can add ids without a
 * null check.
 */
namespace TortaRia.Web.API.ViewModels.AdministracoesDeAprovacao
{
    public class AdministracaoAprovacaoCobrancaFiltroDto
    {
        public AdministracaoAprovacaoCobrancaFiltroDto()
        {
            EmpresaIds = [];
        }

        public List<int> EmpresaIds {get; set;}
    }
}
