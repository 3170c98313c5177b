namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public interface ITodosOsContasAReceberDoSap
    {
    }
}
