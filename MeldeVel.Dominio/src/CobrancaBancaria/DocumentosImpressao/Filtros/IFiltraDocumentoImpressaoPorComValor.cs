namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    /// <summary>
    /// Leaves out printable documents whose total is zero.
    /// </summary>
    public interface IFiltraDocumentoImpressaoPorComValor : IFiltraDocumentoImpressao
    {
    }
}
