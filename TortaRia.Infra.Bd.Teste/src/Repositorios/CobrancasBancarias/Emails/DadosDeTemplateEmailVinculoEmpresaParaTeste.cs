/*
 * Builds test data linking an email template to a company, either as a typed
 * TemplateEmailVinculoEmpresa or as a dictionary of column values for direct insertion. Both
 * methods default to template 1 and company 10.
 */
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails
{
    public static class DadosDeTemplateEmailVinculoEmpresaParaTeste
    {
        public static TemplateEmailVinculoEmpresa ObterTemplateEmailVinculoEmpresa(
            int templateId = 1,
            int empresaId = 10,
            string empresaNome = "Empresa dez")
        {
            return new TemplateEmailVinculoEmpresa
            {
                TemplateId = templateId,
                EmpresaId = empresaId,
                EmpresaNome = empresaNome
            };
        }

        /// <summary>
        /// The keys are the typed property names, so a row inserted from this dictionary reads back
        /// as the entity produced by the same arguments.
        /// </summary>
        public static Dictionary<string, object> ObterTemplateEmailVinculoEmpresaParaInsercao(
            int templateId = 1,
            int empresaId = 10,
            string empresaNome = "Empresa dez")
        {
            return new Dictionary<string, object>
            {
                ["TemplateId"] = templateId,
                ["EmpresaId"] = empresaId,
                ["EmpresaNome"] = empresaNome
            };
        }
    }
}
