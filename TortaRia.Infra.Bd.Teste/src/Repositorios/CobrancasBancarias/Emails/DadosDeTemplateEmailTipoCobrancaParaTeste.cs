/*
 * Builds test data linking an email template to a charge type, either as a typed
 * TemplateEmailTipoCobranca or as a dictionary of column values for direct insertion. Both methods
 * share the same defaults, which point at template 1 and charge type 1, selected and described as
 * "Boleto".
 */
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails
{
    public static class DadosDeTemplateEmailTipoCobrancaParaTeste
    {
        public static TemplateEmailTipoCobranca ObterTemplateEmailTipoCobranca(
            bool selecionado = true,
            int tipoCobrancaId = 1,
            string descricao = "Boleto",
            int templateId = 1)
        {
            return new TemplateEmailTipoCobranca
            {
                Selecionado = selecionado,
                TipoCobrancaId = tipoCobrancaId,
                Descricao = descricao,
                TemplateId = templateId
            };
        }

        /// <summary>
        /// The dictionary keys mirror the entity's property names one for one. Insert this shape
        /// and read it back through the typed shape to check the mapping in both directions.
        /// </summary>
        public static Dictionary<string, object> ObterTemplateEmailTipoCobrancaParaInsercao(
            bool selecionado = true,
            int tipoCobrancaId = 1,
            string descricao = "Boleto",
            int templateId = 1)
        {
            return new Dictionary<string, object>
            {
                ["Selecionado"] = selecionado,
                ["TipoCobrancaId"] = tipoCobrancaId,
                ["Descricao"] = descricao,
                ["TemplateId"] = templateId
            };
        }
    }
}
