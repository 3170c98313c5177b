namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Filters the card movement imports by the statement's date (DataDoArquivo). The conditions it holds are the
    /// implementation's; callers only pass it to the repository.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorDataDoExtrato : IFiltraImportacaoDeMovimentoDeCartao
    {
    }
}
