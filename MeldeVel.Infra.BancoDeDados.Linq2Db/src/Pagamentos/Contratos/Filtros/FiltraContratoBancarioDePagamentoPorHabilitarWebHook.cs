/*
 * Always yields an expression, so a default false HabilitarWebHook keeps only contracts with the
 * webhook off; leave this filter out to ignore the flag.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorHabilitarWebHook : IFiltraContratoBancarioDePagamentoPorHabilitarWebHook
{
    public bool HabilitarWebHook { get; set; }

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.HabilitarWebHook == HabilitarWebHook;
    }
}
