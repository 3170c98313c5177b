/*
 * Yields a predicate matching transfers whose Status code is in ListaDeStatus, or null for a null
 * or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;

public class FiltraTransferenciaEntreContaPorStatus : IFiltraTransferenciaEntreContaPorStatus
{
    public List<int> ListaDeStatus { get; set; } = [];

    public Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeStatus == null || !ListaDeStatus.Any())
            return null;

        // This compares the stored int Status, not the unmapped StatusEnum.
        return e => ListaDeStatus.Contains(e.Status);
    }
}
