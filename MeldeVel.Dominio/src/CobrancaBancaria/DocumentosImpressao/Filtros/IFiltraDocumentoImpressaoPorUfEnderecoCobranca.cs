/*
 * Declares a document-print filter that carries one state code from the billing address.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorUfEnderecoCobranca : IFiltraDocumentoImpressao
    {
        string CodigoDoEstado { get; set; }
    }
}
