/*
 * A print-document filter on one FormaDePagamento, held as a single string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorFormaDePagamento : IFiltraDocumentoImpressao
    {
        string FormaDePagamento { get; set; }
    }
}
