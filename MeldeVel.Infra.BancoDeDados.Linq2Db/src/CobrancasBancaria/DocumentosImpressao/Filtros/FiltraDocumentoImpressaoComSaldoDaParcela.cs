/*
 * Builds a filter on a print document's SaldoDaParcela, choosing between two predicates according
 * to ComSaldoDaParcela.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoComSaldoDaParcela :
        IFiltraDocumentoImpressaoComSaldoDaParcela
    {

        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            // DiferenteDeZero keeps any nonzero balance, so -5 passes. Every other enum value
            // keeps only positive balances, so -5 fails and 5 passes.
            return ComSaldoDaParcela == ComSaldoDaParcelaEnum.DiferenteDeZero ?
                d => d.SaldoDaParcela != 0 :
                d => d.SaldoDaParcela > 0;
        }

        public ComSaldoDaParcelaEnum ComSaldoDaParcela { get; set; }
    }
}
