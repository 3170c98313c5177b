using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// Repository of the links between templates and companies.
    /// </summary>
    public interface ITodosOsTemplateEmailVinculoEmpresa
    {
        /// <summary>
        /// The links of one company.
        /// </summary>
        List<TemplateEmailVinculoEmpresa> ObterPor(int empresaId);
        TemplateEmailVinculoEmpresa ObterPor(int empresaId, int templateId);
        List<TemplateEmailVinculoEmpresa> ObterTodos();
        /// <summary>
        /// The links of one template.
        /// </summary>
        List<TemplateEmailVinculoEmpresa> ObterTodosPor(int templateId);
        /// <summary>
        /// The links of the given companies.
        /// </summary>
        List<TemplateEmailVinculoEmpresa> ObterTodosPor(List<int> empresaIds);
        void Adicionar(List<TemplateEmailVinculoEmpresa> vinculos);
        void Atualizar(List<TemplateEmailVinculoEmpresa> vinculos);
        /// <summary>
        /// Removes every link of the template.
        /// </summary>
        void RemoverPor(int templateId);
        void RemoverPor(List<int> codigos);
        /// <summary>
        /// Removes the link of that company and template.
        /// </summary>
        void RemoverPor(TemplateEmailVinculoEmpresa vinculo);
    }
}
