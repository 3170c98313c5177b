namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    public class TemplateEmail
    {
    }
}
