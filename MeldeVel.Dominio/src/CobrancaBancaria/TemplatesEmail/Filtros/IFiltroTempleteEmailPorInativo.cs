/*
 * A template filter that also carries a nullable inactive flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros
{
    public interface IFiltroTempleteEmailPorInativo : IFiltroTemplateEmail
    {
        bool? Inativo { get; set; }
    }
}
