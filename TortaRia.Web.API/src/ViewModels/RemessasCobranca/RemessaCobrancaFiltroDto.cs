/*
 * Holds option lists for combo boxes, one for discount types and one for protest types. Both start
 * empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.RemessasCobranca;

public class RemessaCobrancaFiltroDto
{
    public RemessaCobrancaFiltroDto()
    {
        TiposDesconto = new List<DadosParaCombo>();
        TiposProtesto = new List<DadosParaCombo>();
    }
    
    public List<DadosParaCombo> TiposDesconto { get; set; }
    public List<DadosParaCombo> TiposProtesto { get; set; }
}
