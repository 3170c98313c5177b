using System.ComponentModel;

namespace MeldeVel.Dominio.WhatsApp
{
    /// <summary>
    /// Environment of the WhatsApp API that a company sends through, stored as its number.
    /// </summary>
    public enum WhatsAppTipoDeAmbienteApiEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Teste")]
        Teste = 1,
        [Description("Produção")]
        Producao = 2
    }
}
