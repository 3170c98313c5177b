/*
 * A print-document filter driven by the single ExibirParcela flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorExibirParcela : IFiltraDocumentoImpressao
    {
        bool ExibirParcela { get; set; }
    }
}
