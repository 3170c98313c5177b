/*
 * Always yields an expression: EnvioApiGeracaoRemessaServico is compared with the contract's
 * ProcessamentoRemessaAutomatico, so false keeps contracts without automatic remittance processing
 * instead of all contracts.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico : IFiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico
{
    public bool EnvioApiGeracaoRemessaServico { get; set; }

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return e => e.ProcessamentoRemessaAutomatico == EnvioApiGeracaoRemessaServico;
    }
}
