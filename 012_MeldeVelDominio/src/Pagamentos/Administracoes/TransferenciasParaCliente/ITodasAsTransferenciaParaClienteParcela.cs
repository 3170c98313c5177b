namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public interface ITodasAsTransferenciaParaClienteParcela
    {
    }
}
