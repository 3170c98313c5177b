namespace MeldeVel.Dominio.Sbo.Projetos
{
    public interface ITodosOsSboProjeto
    {
    }
}
