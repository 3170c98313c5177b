/*
 * Declares a document-print filter that carries one NfeNfse number, held as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorNumeroNfeNfse : IFiltraDocumentoImpressao
    {
       string NumeroNfeNfse { get; set; } 
    }
}
