namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// Creates the SAP user table the card contract screen needs for the E-Extrato sales.
    /// </summary>
    public interface ITodosOsCamposDeUsuarioRemessaEExtrato
    {
        void CriarTabelaMovimentoVendaEExtrato();
    }
}
