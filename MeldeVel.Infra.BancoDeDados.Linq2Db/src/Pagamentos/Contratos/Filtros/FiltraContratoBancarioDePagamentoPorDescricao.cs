/*
 * Filters contracts whose description contains Descricao, so "Sul" matches "Conta Sul"; a null or
 * empty text yields no expression and the filter is dropped.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorDescricao : IFiltraContratoBancarioDePagamentoPorDescricao
{
    public string Descricao { get; set; }

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(Descricao))
            return null;

        return e => e.Descricao.Contains(Descricao);
    }
}
