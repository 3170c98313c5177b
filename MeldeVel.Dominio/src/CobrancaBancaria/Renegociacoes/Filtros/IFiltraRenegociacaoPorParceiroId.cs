/*
 * Filter contract carrying the partner id that renegotiations are matched against.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    public interface IFiltraRenegociacaoPorParceiroId : IFiltroRenegociacao
    {
        string ParceiroId { get; set; }
    }
}
