namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    public interface ITodosTipoDeTransferencia
    {
    }
}
