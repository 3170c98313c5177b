/*
 * Builds the predicate that keeps payments whose FormaPagtoBanco equals FormaDePagamentoBanco.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorFormaDePagamentoBanco : IFiltroPagamentoPorFormaDePagamentoBanco
{
    public int FormaDePagamentoBanco { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The property is read when the expression is evaluated, and 0 is matched like any other
        // value.
        return e => e.FormaPagtoBanco == FormaDePagamentoBanco;
    }
}
