/*
 * Yields a predicate matching transfers whose ContratoOrigem is among ContratosCodigo, or null
 * when the list is null or empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;

public class FiltraTransferenciaEntreContaPorContrato : IFiltraTransferenciaEntreContaPorContrato
{
    public List<int> ContratosCodigo { get; set; } = [];

    public Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ContratosCodigo == null || !ContratosCodigo.Any())
            return null;

        // The list is read through the filter when the query is translated, not now; duplicates in
        // it change nothing.
        return e => ContratosCodigo.Contains(e.ContratoOrigem);
    }
}
