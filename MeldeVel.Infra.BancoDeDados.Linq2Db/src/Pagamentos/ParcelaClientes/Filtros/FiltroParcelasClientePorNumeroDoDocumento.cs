/*
 * Builds a predicate that keeps customer instalments whose NumeroInterno equals NumeroDoDocumento.
 * It never returns null, so an unset number still adds a condition comparing with 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorNumeroDoDocumento : IFiltroParcelasClientePorNumeroDoDocumento
{
    public int NumeroDoDocumento { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.NumeroInterno == NumeroDoDocumento;
    }
}
