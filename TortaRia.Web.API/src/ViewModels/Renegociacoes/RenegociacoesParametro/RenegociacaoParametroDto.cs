/*
 * Wraps the list of renegotiation parameter entities. The list starts empty.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;

namespace TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacoesParametro;

public class RenegociacaoParametroDto
{
    public RenegociacaoParametroDto()
    {
        // Inside this namespace the simple name RenegociacaoParametro resolves to the sibling
        // namespace ...Renegociacoes.RenegociacaoParametro, so the type has to be fully qualified.
        this.RenegociacoesParametro = new List<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros.RenegociacaoParametro>();
    }
    
    public List<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros.RenegociacaoParametro> RenegociacoesParametro { get; set; }
}
