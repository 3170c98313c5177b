/*
 * Declares storage for a template's billing kinds: get one by code, list those of one template or
 * of several, insert in bulk, and remove per template.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    public interface ITodosOsTemplateEmailTipoCobranca
    {
        TemplateEmailTipoCobranca ObterPor(int codigo);
        List<TemplateEmailTipoCobranca> ObterTodos(int templateId);
        List<TemplateEmailTipoCobranca> ObterTodos(List<int> templateIds);
        void Adicionar(List<TemplateEmailTipoCobranca> tiposDeCobranca);
        /// <summary>
        /// Removes every billing kind of the template.
        /// </summary>
        void Remover(int templateId);
    }
}
