/*
 * Option lists for the credit-score filter: agreements, risk types and entities, each started
 * empty by the constructor.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.AdministracoesDeCredito.Scores;

public class AdministracaoDeCreditoScoresFiltroDto
{
    public AdministracaoDeCreditoScoresFiltroDto()
    {
        Convenios = [];
        TiposDeRisco = [];
        Entidades = [];
    }

    public List<DadosParaCombo> Convenios { get; set; }
    public List<DadosParaCombo> TiposDeRisco { get; set; }
    public List<DadosParaCombo> Entidades { get; set; }
}
