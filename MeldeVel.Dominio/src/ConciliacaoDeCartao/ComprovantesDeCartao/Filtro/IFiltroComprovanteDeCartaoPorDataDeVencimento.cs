using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    /// <summary>
    /// Filter by a due date range, the period coming from IFiltroPorPeriodo.
    /// </summary>
    public interface IFiltroComprovanteDeCartaoPorDataDeVencimento : IFiltroComprovanteDeCartao,
                                                                     IFiltroPorPeriodo
    {
    }
}
