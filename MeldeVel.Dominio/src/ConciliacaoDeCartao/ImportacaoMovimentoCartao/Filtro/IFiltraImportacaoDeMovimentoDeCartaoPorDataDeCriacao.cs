namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Filters the card movement imports by the day the import was created (DataDeCriacao). The conditions it holds are the
    /// implementation's; callers only pass it to the repository.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorDataDeCriacao : IFiltraImportacaoDeMovimentoDeCartao
    {
    }
}
