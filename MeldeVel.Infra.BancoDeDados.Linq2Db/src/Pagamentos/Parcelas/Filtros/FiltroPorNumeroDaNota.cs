/*
 * Keeps instalments whose NumeroNota is one of NumerosDaNotaFiscal. A null or empty list returns
 * null, so no invoice-number condition is added.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorNumeroDaNota : IFiltroPorNumeroDaNota
{
    public List<int> NumerosDaNotaFiscal { get; set; } = [];

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (NumerosDaNotaFiscal == null || !NumerosDaNotaFiscal.Any())
            return null;

        return e => NumerosDaNotaFiscal.Contains(e.NumeroNota);
    }
}
