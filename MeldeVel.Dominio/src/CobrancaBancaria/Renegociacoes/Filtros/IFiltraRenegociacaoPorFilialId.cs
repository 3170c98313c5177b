/*
 * Filter on renegotiations that narrows the results to a single branch id.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    public interface IFiltraRenegociacaoPorFilialId : IFiltroRenegociacao
    {
        int FilialId { get; set; }
    }
}
