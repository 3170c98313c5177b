/*
 * Declares a document-print filter that carries one partner code, held as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorParceiro : IFiltraDocumentoImpressao
    {
        string ParceiroCodigo { get; set; }
    }
}
