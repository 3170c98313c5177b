/*
 * Builds a predicate that matches bank returns of one ContratoId. It never returns null, so a
 * ContratoId left at 0 matches only returns whose ContratoId is 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros;

public class FiltraRetornoCobrancaPorContrato : IFiltraRetornoCobrancaPorContrato
{
    public int ContratoId { get; set; }

    public Expression<Func<RetornoCobranca, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.ContratoId == ContratoId;
    }
}
