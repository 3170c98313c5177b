namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Filters the card movement imports by the import's status. The conditions it holds are the
    /// implementation's; callers only pass it to the repository.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorStatus : IFiltraImportacaoDeMovimentoDeCartao
    {
    }
}
