/*
 * Yields a predicate matching transfers whose ProtocoloPagamentoOnline equals one of Protocolos,
 * or null for a null or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;

public class FiltraTransferenciaEntreContaPorProtocoloPagamentoOnline : IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline
{
    public List<string> Protocolos { get; set; } = [];

    public Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (Protocolos == null || !Protocolos.Any())
            return null;

        // Each protocol must match the stored value as a whole; there is no partial match.
        return e => Protocolos.Contains(e.ProtocoloPagamentoOnline);
    }
}
