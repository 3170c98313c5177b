/*
 * A print-document filter keyed on one ModeloId integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorModelo : IFiltraDocumentoImpressao
    {
        int ModeloId { get; set; }
    }
}
