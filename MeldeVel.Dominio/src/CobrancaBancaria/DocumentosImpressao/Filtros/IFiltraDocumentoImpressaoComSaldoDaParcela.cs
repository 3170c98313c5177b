/*
 * A print-document filter on parcel balance, typed by ComSaldoDaParcelaEnum from the
 * BaixarContasARebers namespace.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoComSaldoDaParcela : IFiltraDocumentoImpressao
    {
        ComSaldoDaParcelaEnum ComSaldoDaParcela { get; set; }
    }
}
