/*
 * Builds an exact-equality predicate on a single partner code; null or empty ParceiroCodigo
 * returns null, so no condition on the partner is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorParceiro : IFiltraDocumentoImpressaoPorParceiro
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(ParceiroCodigo))
            return null;

        return e => e.ParceiroCodigo == ParceiroCodigo;
    }
}
