/*
 * Implements IServicoRenegociacaoLayoutRelatorio with an empty body, adding no members or state.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios
{
    public class ServicoRenegociacaoLayoutRelatorio : IServicoRenegociacaoLayoutRelatorio
    {
    }
}
