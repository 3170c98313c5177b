/*
 * Looks up online payment API implementations from the injected PagamentoOnlineApis registry.
 * Every method calls ObterTodasAsApis afresh and filters the result in memory with LINQ, so
 * nothing is cached in this class.
 */
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline;

public class ServicoApiDePagamentoOnline : IServicoApiDePagamentoOnline
{
    private readonly PagamentoOnlineApis _pagamentoOnlineApis;
    public ServicoApiDePagamentoOnline(PagamentoOnlineApis pagamentoOnlineApis)
    {
        _pagamentoOnlineApis = pagamentoOnlineApis;
    }

    public List<IPagamentoOnlineApi> ObterTodos()
    {
        return _pagamentoOnlineApis.ObterTodasAsApis();
    }
    /// <summary>
    /// Compares BancoCodigo by exact, case-sensitive string equality and returns an empty list when
    /// no API matches.
    /// </summary>
    public List<IPagamentoOnlineApi> ObterTodosPor(string bancoCodigo)
    {
        return _pagamentoOnlineApis
            .ObterTodasAsApis()
            .Where(x => x.BancoCodigo == bancoCodigo).ToList();
    }

    /// <summary>
    /// Returns null when no CodigoApi matches; if several share the code, the first in registry
    /// order wins.
    /// </summary>
    public IPagamentoOnlineApi ObterPor(string codigoApi)
    {
        return _pagamentoOnlineApis
            .ObterTodasAsApis()
            .FirstOrDefault(x => x.CodigoApi == codigoApi);
    }
}
