using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// How a template is sent. Existing templates hold 0, e-mail, so none reads an empty kind; the
    /// callers' other names for a kind share its value.
    /// </summary>
    public enum TemplateTipoEnvioEnum
    {
        [Description("Não Especificado")]
        NaoEspecificado = -1,

        [Description("E-mail")]
        Email = 0,
        Disparar = Email,

        [Description("WhatsApp")]
        WhatsApp = 1,
        WhatAssap = WhatsApp
    }
}
