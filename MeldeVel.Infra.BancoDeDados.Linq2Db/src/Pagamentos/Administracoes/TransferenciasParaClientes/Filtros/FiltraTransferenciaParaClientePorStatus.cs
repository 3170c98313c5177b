/*
 * Yields a predicate matching transfers to customers whose Status code is in ListaDeStatus, or
 * null for a null or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorStatus : IFiltraTransferenciaParaClientePorStatus
{
    public List<int> ListaDeStatus { get; set; } = [];

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeStatus == null || !ListaDeStatus.Any())
            return null;

        // This compares the stored int Status, not the unmapped StatusEnum.
        return e => ListaDeStatus.Contains(e.Status);
    }
}
