/*
 * Keeps instalments whose NumeroInterno is in the NumeroDoDocumento list. A null or empty list
 * returns null and leaves the instalments unfiltered by number.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorNumeroDoDocumento : IFiltroPorNumeroDoDocumento
{
    public List<int> NumeroDoDocumento { get; set; } = [];

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (NumeroDoDocumento == null || !NumeroDoDocumento.Any())
            return null;

        return e => NumeroDoDocumento.Contains(e.NumeroInterno);
    }
}
