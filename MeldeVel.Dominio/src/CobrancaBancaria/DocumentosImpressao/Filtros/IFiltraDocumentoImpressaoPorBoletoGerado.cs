/*
 * A print-document filter with two independent flags, BoletosGerado and EhLancamento.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorBoletoGerado : IFiltraDocumentoImpressao
    {
        bool BoletosGerado { get; set; }
        bool EhLancamento { get; set; }
    }
}
