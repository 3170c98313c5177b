/*
 * Builds the predicate that keeps the slip whose BoeNum equals NumeroBoleto.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorNumero : FiltroBoleto, IFiltroBoletoPorNumero
{
    public int NumeroBoleto { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Zero, which is the default, and negative numbers give null, so only a positive number
        // filters.
        if (NumeroBoleto <= 0)
            return null;

        return e => e.BoeNum == NumeroBoleto;
    }
}
