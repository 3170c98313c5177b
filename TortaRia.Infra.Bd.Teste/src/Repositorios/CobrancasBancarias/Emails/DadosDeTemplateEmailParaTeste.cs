/*
 * Builds email-template test data in two shapes: a typed TemplateEmail entity, and a dictionary of
 * column values for inserting rows directly into a table. Both methods take the same optional
 * arguments with matching text, flag and number defaults, so a test overrides only the fields it
 * cares about. The two template-type fields differ: the entity takes enums, while the dictionary
 * takes plain ints that default to 0.
 */
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Emails
{
    public static class DadosDeTemplateEmailParaTeste
    {
        /// <summary>
        /// Each argument maps one-to-one onto a property, so a named argument such as inativo: true
        /// changes just that field and leaves every other default in place.
        /// </summary>
        public static TemplateEmail ObterTemplateEmail(
            string descricao = "Cobrança em aberto",
            DateTime? dataCadastro = null,
            bool diasParaEnvioAutomatico = false,
            int numeroDiasParaEnvio = 0,
            string emailMensagemCustomizada = "Mensagem: Cobrança em aberto",
            string emailAssuntoCustomizado = "Cobrança em aberto",
            bool emailNaoEnviarDocumentoEmAnexo = false,
            bool inativo = false,
            bool enviarEmAnexoDanfeXml = false,
            bool enviarEmAnexoXml = false,
            bool envioRecorrente = false,
            int diasItervaloEnvioRecorrente = 0,
            TemplateEmailTipoEnum tipoEnum = TemplateEmailTipoEnum.Boleto,
            TemplateTipoEnvioEnum tipoDeEnvioEnum = TemplateTipoEnvioEnum.Disparar,
            string emailQueryCustomizada = ""
        )
        {
            return new TemplateEmail
            {
                Descricao = descricao,
                DataCadastro = dataCadastro ?? new DateTime(2026, 08, 10),
                DiasParaEnvioAutomatico = diasParaEnvioAutomatico,
                NumeroDiasParaEnvio = numeroDiasParaEnvio,
                EmailMensagemCustomizada = emailMensagemCustomizada,
                EmailAssuntoCustomizado = emailAssuntoCustomizado,
                EmailNaoEnviarDocumentoEmAnexo = emailNaoEnviarDocumentoEmAnexo,
                Inativo = inativo,
                EnviarEmAnexoDanfeXml = enviarEmAnexoDanfeXml,
                EnviarEmAnexoXml = enviarEmAnexoXml,
                EnvioRecorrente = envioRecorrente,
                DiasItervaloEnvioRecorrente = diasItervaloEnvioRecorrente,
                TipoEnum = tipoEnum,
                TipoDeEnvioEnum = tipoDeEnvioEnum,
                EmailQueryCustomizada = emailQueryCustomizada
            };
        }

        /// <summary>
        /// The keys are the entity's property names, except TipoId and TipoDeEnvio. They are meant
        /// to serve as column names when the dictionary is handed to a table-insert helper, as the
        /// certificate tests do with their own sample dictionaries.
        /// </summary>
        public static Dictionary<string, object> ObterTemplateEmailParaInsercao(
            string descricao = "Cobrança em aberto",
            DateTime? dataCadastro = null,
            bool diasParaEnvioAutomatico = false,
            int numeroDiasParaEnvio = 0,
            string emailMensagemCustomizada = "Mensagem: Cobrança em aberto",
            string emailAssuntoCustomizado = "Cobrança em aberto",
            bool emailNaoEnviarDocumentoEmAnexo = false,
            bool inativo = false,
            bool enviarEmAnexoDanfeXml = false,
            bool enviarEmAnexoXml = false,
            bool envioRecorrente = false,
            int diasItervaloEnvioRecorrente = 0,
            int tipoId = 0,
            int tipoDeEnvio = 0,
            string emailQueryCustomizada = ""
        )
        {
            return new Dictionary<string, object>
            {
                ["Descricao"] = descricao,
                ["DataCadastro"] = dataCadastro ?? new DateTime(2026, 08, 10),
                ["DiasParaEnvioAutomatico"] = diasParaEnvioAutomatico,
                ["NumeroDiasParaEnvio"] = numeroDiasParaEnvio,
                ["EmailMensagemCustomizada"] = emailMensagemCustomizada,
                ["EmailAssuntoCustomizado"] = emailAssuntoCustomizado,
                ["EmailNaoEnviarDocumentoEmAnexo"] = emailNaoEnviarDocumentoEmAnexo,
                ["Inativo"] = inativo,
                ["EnviarEmAnexoDanfeXml"] = enviarEmAnexoDanfeXml,
                ["EnviarEmAnexoXml"] = enviarEmAnexoXml,
                ["EnvioRecorrente"] = envioRecorrente,
                ["DiasItervaloEnvioRecorrente"] = diasItervaloEnvioRecorrente,
                ["TipoId"] = tipoId,
                ["TipoDeEnvio"] = tipoDeEnvio,
                ["EmailQueryCustomizada"] = emailQueryCustomizada
            };
        }
    }
}
