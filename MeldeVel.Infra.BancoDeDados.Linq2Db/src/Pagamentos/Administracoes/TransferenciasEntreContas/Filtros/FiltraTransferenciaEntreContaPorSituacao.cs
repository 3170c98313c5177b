/*
 * Yields a predicate matching transfers whose Situacao code is in ListaDeSituacao, or null for a
 * null or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;

public class FiltraTransferenciaEntreContaPorSituacao : IFiltraTransferenciaEntreContaPorSituacao
{
    public List<int> ListaDeSituacao { get; set; } = [];

    public Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeSituacao == null || !ListaDeSituacao.Any())
            return null;

        // The codes are plain ints compared with the stored Situacao column in an IN.
        return e => ListaDeSituacao.Contains(e.Situacao);
    }
}
