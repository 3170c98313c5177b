/*
 * Limits customer instalments to one partner code. A null or empty code gives null, meaning no
 * filter, while a blank such as " " still filters by that exact text.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorCodigoCliente : IFiltroParcelasClientePorCodigoCliente
{
    public string CodigoParceiro { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(CodigoParceiro))
            return null;

        return e => e.CodigoCliente == CodigoParceiro;
    }
}
