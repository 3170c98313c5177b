/*
 * Builds a predicate that keeps customer instalments whose NumeroInterno is in NumeroDoDocumentos.
 * A null or empty list returns null, and callers skip it as no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorNumeroDoDocumentos : IFiltroParcelasClientePorNumeroDoDocumentos
{
    public List<int> NumeroDoDocumentos { get; set; } = [];

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (NumeroDoDocumentos == null || !NumeroDoDocumentos.Any())
            return null;

        // The lambda reads the property when it is evaluated, not when it is built, so later edits
        // to the list change what it matches.
        return e => NumeroDoDocumentos.Contains(e.NumeroInterno);
    }
}
