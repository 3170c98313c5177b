using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;

public class FiltraContratoBancarioDePagamentoPorStatus : IFiltraContratoBancarioDePagamentoPorStatus
{
    public bool Ativo { get; set; }

    public Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Only the active contracts are asked for; otherwise no condition is added.
        if (!Ativo)
            return null;

        return e => !e.Inativo;
    }
}
