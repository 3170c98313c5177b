/*
 * Declares the template service's lookups and its writes. Lookups go by id, filter, id list, all,
 * only active, company link or company. Writes save and remove templates and save or remove a
 * template's link to one company.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// Keeps the e-mail and WhatsApp templates, their companies, slip statuses and billing kinds,
    /// logging every change.
    /// </summary>
    public interface IServicoDeTemplateEmail
    {
        TemplateEmail ObterPor(int templateId);
        List<TemplateEmail> ObterPor(FiltroTemplateEmail filtrotemplateEmail);
        List<TemplateEmail> ObterPor(List<int> templateIds);
        List<TemplateEmail> ObterTodos();
        List<TemplateEmail> ObterTodosAtivos();
        List<TemplateEmail> ObterTodosVinculoEmpresa();
        /// <summary>
        /// Without a type, this lookup uses TemplateEmailTipoEnum.TituloBancario.
        /// </summary>
        List<TemplateEmail> ObterTodosVinculoEmpresa(List<int> filiaisIds, TemplateEmailTipoEnum tipo = TemplateEmailTipoEnum.TituloBancario);
        List<TemplateEmail> ObterTemplateEmailPor(int empresaId);
        List<TemplateEmailVinculoEmpresa> ObterTemplateEmailVinculoEmpresas(int templateId);
        void Salvar(TemplateEmail templateEmail);
        void Remover(TemplateEmail templateEmail);
        void SalvarTemplateEmailVinculoEmpresa(TemplateEmailVinculoEmpresa templateEmailVinculoEmpresa);
        /// <summary>
        /// Removes a single link, identified by the pair of template and company.
        /// </summary>
        void RemoverTemplateVinculoEmprasaPor(int templateId, int empresaId);
    }
}
