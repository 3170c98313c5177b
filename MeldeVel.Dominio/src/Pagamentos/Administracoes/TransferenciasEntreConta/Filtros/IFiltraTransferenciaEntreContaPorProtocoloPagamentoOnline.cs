/*
 * Criterion that narrows transfers to the given online payment protocol strings, set on each
 * query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline : IFiltraTransferenciaEntreConta
    {
        List<string> Protocolos { get; set; }
    }
}
