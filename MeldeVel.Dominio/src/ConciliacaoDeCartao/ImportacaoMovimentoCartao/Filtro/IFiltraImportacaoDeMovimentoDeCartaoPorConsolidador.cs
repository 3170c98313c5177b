namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Filters the card movement imports by the consolidator (ConsolidadorCodigo). The conditions it holds are the
    /// implementation's; callers only pass it to the repository.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorConsolidador : IFiltraImportacaoDeMovimentoDeCartao
    {
    }
}
