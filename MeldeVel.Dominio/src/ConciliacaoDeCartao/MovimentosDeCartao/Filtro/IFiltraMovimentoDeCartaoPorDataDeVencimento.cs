using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    /// <summary>
    /// Movements whose due date falls within the period; either end may be open.
    /// </summary>
    public interface IFiltraMovimentoDeCartaoPorDataDeVencimento : IFiltraMovimentoDeCartao, IFiltroPorPeriodo
    {
    }
}
