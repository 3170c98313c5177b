/*
 * Builds the predicate that keeps payments whose ParceiroCodigo equals this filter's
 * ParceiroCodigo.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorParceiro : IFiltroPagamentoPorParceiro
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty partner code returns null, rather than a predicate that matches payments
        // without a partner.
        if (string.IsNullOrEmpty(ParceiroCodigo))
            return null;

        return e => e.ParceiroCodigo == ParceiroCodigo;
    }
}
