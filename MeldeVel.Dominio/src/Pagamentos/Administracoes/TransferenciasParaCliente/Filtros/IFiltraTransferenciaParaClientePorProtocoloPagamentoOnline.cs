/*
 * Online-payment protocol filter, used only when the search lists at least one protocol.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline : IFiltraTransferenciaParaCliente
    {
        List<string> Protocolos { get; set; }
    }
}
