/*
 * Bundles a renegotiation, a column name and the installment to recalculate. Every property stays
 * null until assigned.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;

namespace TortaRia.Web.API.ViewModels.Renegociacoes;

public class RenegociacaoCalcularParcelaDto
{
    public Renegociacao Renegociacao { get; set; }
    public string NomeDaColuna { get; set; }
    public RenegociacaoParcela ParcelaParaCalcular { get; set; }
}
