namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    public interface ITodasTransferenciaEntreConta
    {
    }
}
