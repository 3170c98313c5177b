/*
 * Builds the company filter for standalone slips, keeping those whose EmpresaId is in the list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;

public class FiltraBoletoAvulsoPorEmpresa : IFiltraBoletoAvulsoPorEmpresa
{
    public List<int> EmpresasId { get; set; } = [];

    public Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list yields null, so the filter imposes nothing rather than matching no
        // slip.
        if (EmpresasId == null || !EmpresasId.Any())
            return null;

        return e => EmpresasId.Contains(e.EmpresaId);
    }
}
