namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro
{
    /// <summary>
    /// Imports of one statement layout.
    /// </summary>
    public interface IFiltraImportacaoDeMovimentoDeCartaoPorCodigoDoLayout : IFiltraImportacaoDeMovimentoDeCartao
    {
        string CodigoDoLayout { get; set; }
    }
}
