namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// The E-Extrato sale movements, registered in the container; nothing calls a member yet.
    /// </summary>
    public interface ITodosOsMovimentoDeVendaEExtrato
    {
    }
}
