using System;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros
{
    /// <summary>
    /// Templates registered within the period; either end may be open.
    /// </summary>
    public interface IFiltroTemplateEmailPorDataCadastro : IFiltroTemplateEmail
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
