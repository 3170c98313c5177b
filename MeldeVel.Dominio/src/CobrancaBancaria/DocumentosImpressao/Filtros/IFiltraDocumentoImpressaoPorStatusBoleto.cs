/*
 * Declares a document-print filter that carries one integer boleto status, StatusBoeSap.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorStatusBoleto : IFiltraDocumentoImpressao
    {
        int StatusBoeSap { get; set; }
    }
}
