/*
 * Builds a predicate that keeps documents whose Status text is in the Status list; a null or empty
 * list returns null, so no condition on status is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorStatus : IFiltraDocumentoImpressaoPorStatus
{
    public List<string> Status { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (Status == null || !Status.Any())
            return null;

        return e => Status.Contains(e.Status);
    }
}
