using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro
{
    /// <summary>
    /// Receipts whose sales summary date falls within the period; either end may be open.
    /// </summary>
    public interface IFiltroComprovanteDeCartaoPorDataDoResumo : IFiltroComprovanteDeCartao, IFiltroPorPeriodo
    {
    }
}
