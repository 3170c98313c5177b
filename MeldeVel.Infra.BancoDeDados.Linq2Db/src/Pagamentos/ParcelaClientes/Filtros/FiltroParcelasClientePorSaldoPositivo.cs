/*
 * When FiltrasSaldoPositivo is set, keeps customer instalments whose SaldoParcela is above zero.
 * When it is false, the filter returns null and adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorSaldoPositivo : IFiltroParcelasClientePorSaldoPositivo
{
    public bool FiltrasSaldoPositivo { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (!FiltrasSaldoPositivo)
            return null;

        return e => e.SaldoParcela > 0;
    }
}
