/*
 * Customer-code filter, filled from the search's CodigoCliente when that code is not empty.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorCodigoCliente : IFiltraTransferenciaParaCliente
    {
        string CodigoCliente { get; set; }
    }
}
