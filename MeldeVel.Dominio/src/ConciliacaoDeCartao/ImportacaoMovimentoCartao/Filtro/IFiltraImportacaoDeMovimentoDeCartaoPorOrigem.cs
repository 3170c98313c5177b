namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Filters the card movement imports by where the movements came from (a file or a web service). The conditions it holds are the
    /// implementation's; callers only pass it to the repository.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorOrigem : IFiltraImportacaoDeMovimentoDeCartao
    {
    }
}
