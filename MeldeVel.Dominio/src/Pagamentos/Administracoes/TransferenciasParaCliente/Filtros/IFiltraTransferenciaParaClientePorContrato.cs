/*
 * Origin-contract filter, used only when the search lists at least one contract code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorContrato : IFiltraTransferenciaParaCliente
    {
        List<int> ContratosCodigo { get; set; }
    }
}
