using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    /// <summary>
    /// Movements whose debit or credit date falls within the period; either end may be open.
    /// </summary>
    public interface IFiltraMovimentoDeCartaoPorDataDeDebitoCredito : IFiltraMovimentoDeCartao, IFiltroPorPeriodo
    {
    }
}
