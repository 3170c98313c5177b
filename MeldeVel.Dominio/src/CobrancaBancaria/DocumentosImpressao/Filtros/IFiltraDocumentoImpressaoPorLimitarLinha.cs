/*
 * A print-document filter holding a single NumeroDeLinha integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorLimitarLinha : IFiltraDocumentoImpressao
    {
        int NumeroDeLinha { get; set; }
    }
}
