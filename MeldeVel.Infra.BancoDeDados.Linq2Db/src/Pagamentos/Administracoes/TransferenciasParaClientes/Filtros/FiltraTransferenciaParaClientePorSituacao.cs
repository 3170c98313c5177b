/*
 * Yields a predicate matching transfers to customers whose Situacao code is in ListaDeSituacao, or
 * null for a null or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorSituacao : IFiltraTransferenciaParaClientePorSituacao
{
    public List<int> ListaDeSituacao { get; set; } = [];

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeSituacao == null || !ListaDeSituacao.Any())
            return null;

        // The codes are plain ints compared with the stored Situacao column in an IN.
        return e => ListaDeSituacao.Contains(e.Situacao);
    }
}
