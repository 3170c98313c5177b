/*
 * Builds the predicate that keeps slips whose ProtocoloPagamentoOnline is one of Protocolos.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorProtocoloPagamentoOnline : FiltroBoleto, IFiltroBoletoPorProtocoloPagamentoOnline
{
    public List<string> Protocolos { get; set; } = [];

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // A null or empty list returns null, so a predicate exists only when at least one protocol
        // is given.
        if (Protocolos == null || !Protocolos.Any())
            return null;

        return e => Protocolos.Contains(e.ProtocoloPagamentoOnline);
    }
}
