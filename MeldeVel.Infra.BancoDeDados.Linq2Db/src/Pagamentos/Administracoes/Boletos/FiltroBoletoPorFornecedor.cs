/*
 * Builds the predicate that keeps the slips of the business partner whose CardCode equals this
 * filter's CardCode.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorFornecedor : FiltroBoleto, IFiltroBoletoPorFornecedor
{
    public string CardCode { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty CardCode gives null, not a predicate.
        if (string.IsNullOrEmpty(CardCode))
            return null;

        return e => e.CardCode == CardCode;
    }
}
