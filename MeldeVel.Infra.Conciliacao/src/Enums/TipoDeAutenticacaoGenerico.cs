namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// How a reader authenticates with the acquirer; the values match the consolidator's stored
    /// authentication type (0 none, 1 user and password, 2 authorisation key).
    /// </summary>
    public enum TipoDeAutenticacaoGenerico
    {
        Nenhuma = 0,
        LoginSenha = 1,
        ChaveDeAutorizacao = 2
    }
}
