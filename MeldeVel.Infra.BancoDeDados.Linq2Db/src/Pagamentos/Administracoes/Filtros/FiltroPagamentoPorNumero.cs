/*
 * Builds the predicate that keeps payments whose BoletoId equals NumeroBoleto.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorNumero : IFiltroPagamentoPorNumero
{
    public int NumeroBoleto { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Zero and negative numbers give null, so the unset default produces no predicate.
        if (NumeroBoleto <= 0)
            return null;

        return e => e.BoletoId == NumeroBoleto;
    }
}
