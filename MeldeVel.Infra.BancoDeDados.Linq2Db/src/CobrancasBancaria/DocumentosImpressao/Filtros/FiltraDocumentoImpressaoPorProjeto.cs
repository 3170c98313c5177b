/*
 * Builds an exact-equality predicate on the document's project code; null or empty Projeto returns
 * null, so no condition on the project is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorProjeto : IFiltraDocumentoImpressaoPorProjeto
{
    public string Projeto { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(Projeto))
            return null;

        return e => e.Projeto == Projeto;
    }
}
