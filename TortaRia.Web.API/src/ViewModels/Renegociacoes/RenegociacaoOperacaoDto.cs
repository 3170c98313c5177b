/*
 * Carries renegotiations together with a reason text. The list starts empty and Motivo stays null.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;

namespace TortaRia.Web.API.ViewModels.Renegociacoes;

public class RenegociacaoOperacaoDto
{
    public RenegociacaoOperacaoDto()
    {
        this.Renegociacoes = new List<Renegociacao>();
    }
    
    public List<Renegociacao> Renegociacoes { get; set; }
    public string Motivo { get; set; }
}
