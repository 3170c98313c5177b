namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// Creates the tables of the E-Extrato sales integration (remittances and their lines) that the card contract screen asks for.
    /// </summary>
    public interface ITodosOsCamposDeUsuarioRemessaEExtrato
    {
        void CriarTabelaMovimentoVendaEExtrato();
    }
}
