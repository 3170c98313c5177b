namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros
{
    /// <summary>
    /// Registered for the E-Extrato screens; nothing calls it yet, so it has no members.
    /// </summary>
    public interface IFiltroMovimentoDeVendaEExtratoPorDataProcessamento
    {
    }
}
