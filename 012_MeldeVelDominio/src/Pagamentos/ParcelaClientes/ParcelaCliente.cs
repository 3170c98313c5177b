namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes
{
    public class ParcelaCliente
    {
    }
}
