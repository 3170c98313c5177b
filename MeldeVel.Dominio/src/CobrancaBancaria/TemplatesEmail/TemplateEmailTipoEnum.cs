using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// What a template is for. Templates made before the kind existed are slip notifications
    /// (Notificacao), so they count as slip templates; the callers' other names for a kind share
    /// its value.
    /// </summary>
    public enum TemplateEmailTipoEnum
    {
        [Description("Não Especificado")]
        NaoEspecificado = 0,
        Nenhum = NaoEspecificado,

        [Description("Boleto")]
        Boleto = 1,
        TituloBancario = Boleto,
        Notificacao = Boleto,
        Padrao = Boleto,

        [Description("Contas a Receber")]
        ContaAReceber = 2,
        ContaReceber = ContaAReceber,
        ContasAReceber = ContaAReceber
    }
}
