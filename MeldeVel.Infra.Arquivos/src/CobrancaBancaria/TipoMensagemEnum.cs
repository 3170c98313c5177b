/*
 * Message kinds for IMensagem, with 0 as undefined; some Description labels are plural, for
 * example Multa shows "Multas".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public enum TipoMensagemEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Juros")]
        Juros = 1,

        [Description("Multas")]
        Multa = 2,

        [Description("Descontos")]
        Desconto = 3,

        [Description("Protesto")]
        Protesto = 4,

        [Description("Outras")]
        Outras = 5,

        [Description("Abatimento")]
        Abatimento = 6
    }
}
