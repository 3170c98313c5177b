/*
 * Holds combo option lists for local companies and statuses, used to filter renegotiations. Both
 * start empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.Renegociacoes;

public class RenegociacaoAuxiliaresFiltroDto
{
    public RenegociacaoAuxiliaresFiltroDto()
    {
        EmpresasLocais = new List<DadosParaCombo>();
        Status = new List<DadosParaCombo>();
    }
    public List<DadosParaCombo> EmpresasLocais { get; set; }
    public List<DadosParaCombo> Status { get; set; }
}
