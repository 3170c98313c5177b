/*
 * Declares a document-print filter that carries one serial number, held as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorSerial : IFiltraDocumentoImpressao
    {
        string NumeroSerial { get; set; }
    }
}
