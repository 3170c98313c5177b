namespace MeldeVel.Dominio.Arquivos
{
    public class Arquivo
    {
    }
}
