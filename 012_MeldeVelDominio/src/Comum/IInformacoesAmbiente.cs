namespace MeldeVel.Dominio.Comum
{
    public interface IInformacoesAmbiente
    {
    }
}
