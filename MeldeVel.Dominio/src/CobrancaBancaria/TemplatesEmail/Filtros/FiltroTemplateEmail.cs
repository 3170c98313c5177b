using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros
{
    /// <summary>
    /// What the template list screen asks for; an unset date or an empty id list leaves that
    /// condition out, and Inativo null lists active and inactive templates.
    /// </summary>
    public class FiltroTemplateEmail
    {
        public bool? Inativo { get; set; }
        public DateTime DataCadastroDe { get; set; }
        public DateTime DataCadastroAte { get; set; }
        public List<int> TemplateIds { get; set; } = new List<int>();
    }
}
