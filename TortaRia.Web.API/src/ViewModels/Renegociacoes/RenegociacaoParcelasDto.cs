/*
 * Carries a renegotiation along with installment lists to add, to remove and the previous ones.
 * All three lists start empty.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;

namespace TortaRia.Web.API.ViewModels.Renegociacoes;

public class RenegociacaoParcelasDto
{
    public RenegociacaoParcelasDto()
    {
        ParcelasParaAdicionar = new List<RenegociacaoParcela>();
        AntigasParcelas = new List<RenegociacaoParcela>();
        ParcelasParaRemover = new List<RenegociacaoParcela>();
    }
    
    public Renegociacao Renegociacao { get; set; }
    public List<RenegociacaoParcela> ParcelasParaAdicionar { get; set; }
    public List<RenegociacaoParcela> AntigasParcelas { get; set; }
    public List<RenegociacaoParcela> ParcelasParaRemover { get; set; }
}
