/*
 * Yields a predicate matching transfers to customers whose ProtocoloPagamentoOnline equals one of
 * Protocolos, or null for a null or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorProtocoloPagamentoOnline : IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline
{
    public List<string> Protocolos { get; set; } = [];

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (Protocolos == null || !Protocolos.Any())
            return null;

        // Each protocol must match the stored value as a whole; there is no partial match.
        return e => Protocolos.Contains(e.ProtocoloPagamentoOnline);
    }
}
