using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorBloqueioDePagamento : IFiltroParcelasClientePorBloqueioDePagamento
{
    public bool FiltrasBloqueioDePagamento { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var bloqueio = FiltrasBloqueioDePagamento ? "Y" : "N";
        return e => e.CodigoBloqueioPagamento == bloqueio;
    }
}
