namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorContrato : IFiltraTransferenciaParaCliente
    {
    }
}
