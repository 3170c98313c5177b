namespace MeldeVel.Dominio.Sbo.Vendedores
{
    public interface ITodosOsVendedoresSap
    {
    }
}
