/*
 * Declares storage for a template's slip statuses: get one by code, list those of one template or
 * of several, insert in bulk, and remove per template.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    public interface ITodosOsTempleteEmailStatusBoleto
    {
        TemplateEmailStatusBoleto ObterPor(int codigo);
        List<TemplateEmailStatusBoleto> ObterTodosPor(int templateId);
        List<TemplateEmailStatusBoleto> ObterTodosPor(List<int> templateIds);
        void Adicionar(List<TemplateEmailStatusBoleto> statusBoletos);
        /// <summary>
        /// Removes every status of the template.
        /// </summary>
        void RemoverPor(int templateId);
    }
}
