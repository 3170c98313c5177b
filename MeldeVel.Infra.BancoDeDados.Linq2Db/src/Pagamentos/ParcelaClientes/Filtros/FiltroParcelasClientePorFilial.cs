/*
 * Limits customer instalments to the listed branch codes; a null or empty list gives null, meaning
 * branches are not filtered.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorFilial : IFiltroParcelasClientePorFilial
{
    public List<int> CodigosDaFilial { get; set; } = [];

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (CodigosDaFilial == null || !CodigosDaFilial.Any())
            return null;

        // The lambda reads CodigosDaFilial through the property when the query runs.
        return e => CodigosDaFilial.Contains(e.CodigoDaFilial);
    }
}
