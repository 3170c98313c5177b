namespace MeldeVel.Dominio.ParametroGerais
{
    public class ParametroGeral
    {
    }
}
