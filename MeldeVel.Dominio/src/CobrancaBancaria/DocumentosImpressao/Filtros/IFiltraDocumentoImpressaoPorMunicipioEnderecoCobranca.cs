/*
 * Declares a document-print filter that carries one municipality code from the billing address.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca : IFiltraDocumentoImpressao
    {
        string CodigoMunicipio { get; set; }
    }
}
