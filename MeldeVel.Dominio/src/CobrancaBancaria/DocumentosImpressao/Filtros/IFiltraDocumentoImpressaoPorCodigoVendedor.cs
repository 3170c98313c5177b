/*
 * A print-document filter keyed on one CodigoVendedor integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorCodigoVendedor : IFiltraDocumentoImpressao
    {
        int CodigoVendedor { get; set; }
    }
}
