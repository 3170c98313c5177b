/*
 * Criterion that narrows transfers to the contract codes the service sets before each query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorContrato : IFiltraTransferenciaEntreConta
    {
        List<int> ContratosCodigo { get; set; }
    }
}
