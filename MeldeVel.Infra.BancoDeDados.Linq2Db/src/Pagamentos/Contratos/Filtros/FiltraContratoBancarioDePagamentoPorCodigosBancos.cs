/*
 * Filters contracts to those whose bank code is in CodigosBancos; null or empty yields no
 * expression, so the contract query drops this filter. The lambda captures this object, so the
 * list is read when the query runs.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorCodigosBancos : IFiltraContratoBancarioDePagamentoPorCodigosBancos
{
    public List<string> CodigosBancos { get; set; } = [];

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigosBancos == null || !CodigosBancos.Any())
            return null;

        return e => CodigosBancos.Contains(e.CodigoDoBanco);
    }
}
