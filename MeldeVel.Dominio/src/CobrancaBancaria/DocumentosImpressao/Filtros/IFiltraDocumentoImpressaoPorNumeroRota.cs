/*
 * Declares a document-print filter that carries one route number, held as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorNumeroRota : IFiltraDocumentoImpressao
    {
       string NumeroDaRota { get; set; } 
    }
}
