namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    public class Certificado
    {
    }
}
