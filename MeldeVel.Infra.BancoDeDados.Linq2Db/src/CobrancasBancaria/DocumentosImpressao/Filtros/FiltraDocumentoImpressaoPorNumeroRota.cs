/*
 * Builds an exact-equality predicate on the document's route number, compared as text; null or
 * empty NumeroDaRota returns null, so no condition on the route is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorNumeroRota : IFiltraDocumentoImpressaoPorNumeroRota
{
    public string NumeroDaRota { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(NumeroDaRota))
            return null;

        return e => e.NumeroDaRota == NumeroDaRota;
    }
}
