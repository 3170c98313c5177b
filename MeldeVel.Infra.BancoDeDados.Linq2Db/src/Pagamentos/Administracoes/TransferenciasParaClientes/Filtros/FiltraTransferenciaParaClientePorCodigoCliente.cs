/*
 * Yields a predicate matching transfers to customers with exactly this CodigoCliente, or null when
 * it is null or empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorCodigoCliente : IFiltraTransferenciaParaClientePorCodigoCliente
{
    public string CodigoCliente { get; set; }

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (string.IsNullOrEmpty(CodigoCliente))
            return null;

        // An empty string counts as no filter, so rows with an empty CodigoCliente cannot be
        // picked out this way.
        return e => e.CodigoCliente == CodigoCliente;
    }
}
