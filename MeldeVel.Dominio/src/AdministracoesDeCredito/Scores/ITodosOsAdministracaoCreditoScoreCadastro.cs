namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the registration data a credit consultation returned, one per ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreCadastro
    {
        AdministracaoCreditoScoreCadastro ObterPor(int scoreCodigo);
        void Incluir(AdministracaoCreditoScoreCadastro cadastro);
    }
}
