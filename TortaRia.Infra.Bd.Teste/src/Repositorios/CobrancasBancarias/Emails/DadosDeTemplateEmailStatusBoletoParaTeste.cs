/*
 * Builds test data linking an email template to a bank-slip status, either as a typed
 * TemplateEmailStatusBoleto or as a dictionary of column values for direct insertion. Both methods
 * share the same defaults, which point at template 1 and status 1, marked as selected.
 */
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails
{
    public static class DadosDeTemplateEmailStatusBoletoParaTeste
    {
        public static TemplateEmailStatusBoleto ObterTemplateEmailStatusBoleto(
            bool selecionado = true,
            int statusId = 1,
            string statusDesc = "Em aberto",
            int templateId = 1)
        {
            return new TemplateEmailStatusBoleto
            {
                Selecionado = selecionado,
                StatusId = statusId,
                StatusDesc = statusDesc,
                TemplateId = templateId
            };
        }

        /// <summary>
        /// The keys match the typed property names exactly, so a row inserted from this dictionary
        /// can be compared field by field with the entity built from the same arguments.
        /// </summary>
        public static Dictionary<string, object> ObterTemplateEmailStatusBoletoParaInsercao(
            bool selecionado = true,
            int statusId = 1,
            string statusDesc = "Em aberto",
            int templateId = 1)
        {
            return new Dictionary<string, object>
            {
                ["Selecionado"] = selecionado,
                ["StatusId"] = statusId,
                ["StatusDesc"] = statusDesc,
                ["TemplateId"] = templateId
            };
        }
    }
}
