/*
 * Builds an exact-equality predicate on the partner group of each printable document; null or
 * empty text returns null, so no condition on the group is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorGrupoParceiro : IFiltraDocumentoImpressaoPorGrupoParceiro
{
    public string GrupoDoParceiro { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(GrupoDoParceiro))
            return null;

        return e => e.GrupoDoParceiro == GrupoDoParceiro;
    }
}
