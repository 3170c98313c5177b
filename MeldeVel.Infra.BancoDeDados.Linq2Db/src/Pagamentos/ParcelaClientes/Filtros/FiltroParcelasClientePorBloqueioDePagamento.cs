using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorBloqueioDePagamento : IFiltroParcelasClientePorBloqueioDePagamento
{
    public bool FiltrasBloqueioDePagamento { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Filtering the blocked instalments in keeps them all; otherwise only unblocked ones stay.
        if (FiltrasBloqueioDePagamento)
            return null;

        return e => e.CodigoBloqueioPagamento == "N";
    }
}
