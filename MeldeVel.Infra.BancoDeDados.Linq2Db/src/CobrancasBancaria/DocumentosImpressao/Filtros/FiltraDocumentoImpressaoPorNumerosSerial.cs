/*
 * Builds a predicate that keeps documents whose integer serial is in NumerosSerial, so [10, 12]
 * keeps serials 10 and 12; a null or empty list returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorNumerosSerial : IFiltraDocumentoImpressaoPorNumerosSerial
{
    public List<int> NumerosSerial { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (NumerosSerial == null || !NumerosSerial.Any())
            return null;

        return e => NumerosSerial.Contains(e.NumeroSerial);
    }
}
