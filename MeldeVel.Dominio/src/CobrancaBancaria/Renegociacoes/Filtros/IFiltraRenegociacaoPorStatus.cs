/*
 * Filter contract carrying the single status number that renegotiations are matched against.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    public interface IFiltraRenegociacaoPorStatus : IFiltroRenegociacao
    {
        int StatusId { get; set; }
    }
}
