/*
 * Builds the predicate that keeps payments whose ProtocoloPagamentoOnline is one of Protocolos.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorProtocoloPagamentoOnline : IFiltroPagamentoPorProtocoloPagamentoOnline
{
    public List<string> Protocolos { get; set; } = [];

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The list starts empty, and an empty or null list returns null, so a predicate exists
        // only once a protocol is added.
        if (Protocolos == null || !Protocolos.Any())
            return null;

        return e => Protocolos.Contains(e.ProtocoloPagamentoOnline);
    }
}
